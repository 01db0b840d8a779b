/*
 * Static writers that encode an emphasis on/off flag as command bytes. The two non-empty forms
 * look the flag up in a two-entry dictionary built on every call, so both true and false always
 * resolve.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class EmphasisCommands
{
    public static void WriteEmphasisFlag(List<byte> buf, bool enable)
    {
        Dictionary<bool, byte> dict = new Dictionary<bool, byte>() {
            { false , (byte)'F' },
            { true  , (byte)'E' }
        };
        
        // A two-byte command: ESC E to enable, ESC F to disable.
        buf.AddRange(new byte[] { ControlCodes.Esc,dict[enable] });
    }
    public static void WriteEmphasisNoOp(List<byte> buf, bool enable)
    {
    }
    public static void WriteEmphasisAlternate(List<byte> buf, bool enable)
    {
        Dictionary<bool, byte> dict = new Dictionary<bool, byte>() {
            { false , (byte)'\x00' },
            { true  , (byte)'\x01' }
        };
        
        // Here the letter is fixed at E and the flag becomes a third byte, 1 or 0.
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'E', dict[enable] });
    }
}
