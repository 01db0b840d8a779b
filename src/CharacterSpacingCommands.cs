/*
 * Appends sequences that set character and line spacing from a single rate, which is clamped to
 * 0–7 first. Each variant derives a height value and a width value from that rate and writes them
 * as single bytes into the caller's list.
 */
using System.Collections.Generic;

class CharacterSpacingCommands
{
    /// <summary>
    /// The clamp keeps every derived value within one byte. For example, rate 3 gives a height of 3
    /// and a width of 6, sent after Esc 32, Esc 115 0 and Esc 116 0.
    /// </summary>
    public static void AppendCharacterSpacing(List<byte> commands, int rate)
    {
        if (rate < 0)
            rate = 0;

        if (rate > 7)
            rate = 7;

        int heightRate = rate;
        int width = rate * 2;

        commands.AddRange(new byte[] { ControlCodes.Esc, 32, (byte)heightRate, ControlCodes.Esc, 115, 0,
                                        (byte)width, ControlCodes.Esc, 116, 0, (byte)heightRate});
    }

    public static void AppendCharacterSpacingNone(List<byte> commands, int rate)
    {

    }

    /// <summary>
    /// Uses the same clamp and values as AppendCharacterSpacing, but sends the width after Fs 83 0
    /// and omits the Esc 116 part.
    /// </summary>
    public static void AppendPrintSpacing(List<byte> commands, int rate)
    {
        if (rate < 0)
            rate = 0;

        if (rate > 7)
            rate = 7;

        int heightRate = rate;
        int width = rate * 2;

        commands.AddRange(new byte[] { ControlCodes.Esc, 32, (byte)heightRate, ControlCodes.Fs, 83,
                                        0, (byte)width});
    }

    public static void AppendCharacterSpacingOffset(List<byte> commands, int rate)
    {
        if (rate < 0)
            rate = 0;

        if (rate > 7)
            rate = 7;

        int heightRate = rate;
        // Adds a fixed offset of 4, and the final byte is half the width. For example, rate 3
        // gives a width of 10 and a final byte of 5, and rate 0 gives 4 and 2.
        int width = 4 + (rate * 2);

        commands.AddRange(new byte[] { ControlCodes.Esc, 32, (byte)heightRate,
                                        ControlCodes.Esc, 115, 0, (byte)width,
                                        ControlCodes.Esc, 116, 0, (byte)(width / 2) });
    }
}
