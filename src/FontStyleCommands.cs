/*
 * Static writers that encode FontStyleType A or B as command bytes in three layouts, plus two
 * methods that append nothing. Each non-empty form builds a two-entry dictionary on every call.
 * Any style other than A or B therefore throws KeyNotFoundException while the byte array is built,
 * before anything is appended.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class FontStyleCommands
{
    public static void WriteFontSelect(List<byte> buf, FontStyleType type)
    {
        Dictionary<FontStyleType, byte> dict = new Dictionary<FontStyleType, byte>() {
            { FontStyleType.A , (byte)('\x00') },
            { FontStyleType.B , (byte)('\x01') }
        }; 
        
        // ESC RS F n, where n is 0 for A and 1 for B.
        buf.AddRange(new byte[]{ControlCodes.Esc,ControlCodes.Rs,(byte)'F', dict[type]});
    }
    public static void WriteFontStyleNoOp(List<byte> buf, FontStyleType type)
    {
    }
    public static void WriteFontMode(List<byte> buf, FontStyleType type)
    {
        Dictionary<FontStyleType, byte> dict = new Dictionary<FontStyleType, byte>() {
            { FontStyleType.A , (byte)('\x00') },
            { FontStyleType.B , (byte)('\x01') }
        }; 
        
        // ESC M n, with the same 0/1 mapping.
        buf.AddRange(new byte[]{ControlCodes.Esc,(byte)'M', dict[type]});
    }
    public static void WriteFontStyleEmpty(List<byte> buf, FontStyleType type)
    {
    }
    public static void WriteFontStyleSelect(List<byte> buf, FontStyleType type)
    {
        Dictionary<FontStyleType, byte> dict = new Dictionary<FontStyleType, byte>() {
            { FontStyleType.A , (byte)('\x4D') },
            { FontStyleType.B , (byte)('\x50') }
        }; 
        
        // A two-byte form: the style selects the second byte itself, 0x4D for A and 0x50 for B.
        buf.AddRange(new byte[]{ControlCodes.Esc,dict[type]});
    }
}
