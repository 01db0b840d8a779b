/*
 * Static writers that encode an invert on/off flag as command bytes. The two non-empty forms use a
 * bool-keyed dictionary built on every call, so both values always resolve.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class InvertCommands
{
    public static void WriteInvertFlag(List<byte> buf, bool enable)
    {
        Dictionary<bool, byte> dict = new Dictionary<bool, byte>() {
            { false , (byte)'5' },
            { true  , (byte)'4' }
        };
        
        // A two-byte command: ESC 4 to enable, ESC 5 to disable.
        buf.AddRange(new byte[] { ControlCodes.Esc,dict[enable] });
    }
    public static void WriteInvertEmpty(List<byte> buf, bool enable)
    {
    }
    public static void WriteInvert(List<byte> buf, bool enable)
    {
        Dictionary<bool, byte> dict = new Dictionary<bool, byte>() {
            { false , (byte)'\x00' },
            { true  , (byte)'\x01' }
        };
        
        // GS B followed by 1 to enable or 0 to disable.
        buf.AddRange(new byte[] { ControlCodes.Gs,(byte)'B', dict[enable] });
    }
}
