using System.Collections.Generic;

internal class UnitFeedWriter
{
    /// <summary>
    /// Feeds n dots with ESC 'I' n; n is clamped to 0..255 so the byte cast cannot wrap.
    /// </summary>
    public static void AppendUnitFeed(List<byte> buf, int n)
    {
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'I', (byte)Define.LimitNumber(n, 0, 255) });
    }

    /// <summary>
    /// Same clamp as AppendUnitFeed, in the ESC 'J' n form.
    /// </summary>
    public static void AppendUnitFeedAlternate(List<byte> buf, int n)
    {
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'J', (byte)Define.LimitNumber(n, 0, 255) });
    }
}
