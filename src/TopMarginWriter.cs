using System.Collections.Generic;

internal class TopMarginWriter
{
    /// <summary>
    /// ESC RS 'T' n, with n clamped to 0..255.
    /// </summary>
    public static void AppendTopMargin(List<byte> buf, int n)
    {
        buf.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, (byte)'T', (byte)Define.LimitNumber(n, 0, 255) });
    }

    /// <summary>
    /// Writes nothing; this dialect has no top margin command.
    /// </summary>
    public static void AppendTopMarginNone(List<byte> buf, int n)
    {
    }
}
