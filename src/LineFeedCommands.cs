/*
 * Static writers for feeding. They append either one LF byte or a counted feed whose count is
 * clamped to fit one byte before the cast.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class LineFeedCommands
{
    public static void WriteLineFeed(List<byte> buf)
    {
        buf.Add(ControlCodes.Lf);
    }
    public static void WriteLineFeedEmpty(List<byte> buf)
    {
    }
    public static void WriteLineFeedAlt(List<byte> buf)
    {
        buf.Add(ControlCodes.Lf);
    }
    public static void WriteLineFeedCount(List<byte> buf, int n)
    {
        // Counts below 0 become 0, and counts above 127 become 127. A resulting 0 appends nothing.
        // For example, n = -3 adds no bytes, and n = 200 adds ESC a 127.
        if (n < 0)
        {
            n = 0;
        }
        if (n > 127)
        {
            n = 127;
        }
        if (n != 0)
        {
            buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'a', (byte)n });
        }
    }
    public static void WriteLineFeedNoOp(List<byte> buf, int n)
    {
    }
    public static void WriteFeedLines(List<byte> buf, int n)
    {
        if (n < 0)
        {
            n = 0;
        }
        if (n > 255)
        {
            n = 255;
        }
        // The count is clamped to 0..255, so the byte cast cannot wrap. Unlike WriteLineFeedCount,
        // n = 0 still appends ESC d 0.
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'d', (byte)n });
    }
}
