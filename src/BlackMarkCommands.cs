/*
 * Builds the printer byte sequences that control black-mark handling, appending them to a
 * caller-owned command list. Each method maps a BlackMarkType to fixed bytes, and any value not
 * named in a switch falls to the Invalid branch. Nothing is sent from here; callers collect the
 * bytes and send them together.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

class BlackMarkCommands
{
    /// <summary>
    /// Appends one four-byte sequence whose last byte is 48, 49 or 50 for Invalid, Valid or
    /// ValidWithDetection.
    /// </summary>
    public static void AppendBlackMarkMode(List<byte> commands, BlackMarkType blackMarkType)
    {
        switch (blackMarkType)
        {
            // The shared default label means an unrecognised enum value produces the same bytes as
            // Invalid.
            case BlackMarkType.Invalid:
            default:
                {
                    // Invalidate Black mark while printing.
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 109, 48 });
                    break;
                }
            case BlackMarkType.Valid:
                {
                    // Validate Black mark while printing.
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 109, 49 });
                    break;
                }
            case BlackMarkType.ValidWithDetection:
                {
                    // Validate Black mark while printing.
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 109, 50 });
                    break;
                }
        }
    }

    /// <summary>
    /// Appends two sequences in order, one with 122 and one with 109 as the third byte. Both carry
    /// the raw values 0, 1 or 2 rather than 48 to 50, and the 109 sequence ends with an extra 0, so
    /// it is five bytes long instead of four.
    /// </summary>
    public static void AppendBlackMarkSettings(List<byte> commands, BlackMarkType blackMarkType)
    {
        switch (blackMarkType)
        {
            case BlackMarkType.Invalid:
            default:
                {
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 122, 0 });
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 109, 0, 0 });
                    break;
                }
            case BlackMarkType.Valid:
                {
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 122, 1 });
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 109, 1, 0 });
                    break;
                }
            case BlackMarkType.ValidWithDetection:
                {
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 122, 2 });
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 109, 2, 0 });
                    break;
                }
        }
    }

    public static void AppendNoBlackMark(List<byte> commands, BlackMarkType blackMarkType)
    {

    }

    /// <summary>
    /// Emits exactly the same bytes as AppendBlackMarkMode for every BlackMarkType.
    /// </summary>
    public static void AppendBlackMarkSelect(List<byte> commands, BlackMarkType blackMarkType)
    {
        switch (blackMarkType)
        {
            case BlackMarkType.Invalid:
            default:
                {
                    // Invalidate Black mark while printing.
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 109, 48 });
                    break;
                }
            case BlackMarkType.Valid:
                {
                    // Validate Black mark while printing.
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 109, 49 });
                    break;
                }
            case BlackMarkType.ValidWithDetection:
                {
                    // Validate Black mark while printing.
                    commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, 109, 50 });
                    break;
                }
        }
    }

    public static void AppendBlackMarkPlaceholder(List<byte> commands, BlackMarkType blackMarkType)
    {

    }
}
