/*
 * Static writers that turn a spacing value into command bytes. Each one clamps or snaps n so that
 * it fits in one byte. They differ in the accepted range and in the command letter.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class LineSpacingCommands
{
    public static void WriteLineSpaceSelect(List<byte> buf, int n)
    {
        Dictionary<int, byte> dict = new Dictionary<int, byte>() {
            { 24  , (byte)'0' },
            { 32  , (byte)'1' }
        };

        // n is snapped to one of the two dictionary keys: 24 or less becomes 24 and anything
        // larger becomes 32, so the lookup never misses. For example, n = 30 emits ESC z '1'.
        if (n <= 24)
        {
            n = 24;
        }
        else
        {
            n = 32;
        }

        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'z', dict[n] });
    }
    public static void WriteLineSpaceEmpty(List<byte> buf, int n)
    {
    }
    public static void WriteLineSpaceFixed(List<byte> buf, int n)
    {
        // n is clamped to 0..127 and sent with ESC 3. WriteLineSpaceLegacy appends identical bytes
        // for every n.
        if (n < 0)
        {
            n = 0;
        }
        if (n > 127)
        {
            n = 127;
        }
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'3', (byte)n });
    }
    public static void WriteLineSpaceLegacy(List<byte> buf, int n)
    {
        if (n < 0)
        {
            n = 0;
        }
        if (n > 127)
        {
            n = 127;
        }
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'3', (byte)n });
    }
    public static void WriteLineSpaceAdvance(List<byte> buf, int n)
    {
        // This form accepts a wider range, 0..255, and writes it with ESC y.
        if (n < 0)
        {
            n = 0;
        }
        if (n > 255)
        {
            n = 255;
        }
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'y', (byte)n });
    }
}
