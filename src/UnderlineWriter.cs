using System.Collections.Generic;

internal class UnderlineWriter
{
    /// <summary>
    /// ESC '-' followed by 0x01 for on or 0x00 for off.
    /// </summary>
    public static void AppendUnderLine(List<byte> buf, bool enable)
    {
        Dictionary<bool, byte> dict = new Dictionary<bool, byte>() {
            { false , (byte)'\x00' },
            { true  , (byte)'\x01' }
        };

        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'-', dict[enable] });
    }
}
