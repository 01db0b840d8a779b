/*
 * Static writers for character magnification. Each clamps width and height to its own range (1..6,
 * 1..8 or 1..2) and then subtracts 1, so the bytes carry zero-based factors. Out-of-range input is
 * clamped and never rejected.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class MagnificationCommands
{
    public static void WriteMultipleMagnification(List<byte> buf, int width, int height)
    {
        if (width < 1)
        {
            width = 1;
        }
        if (width > 6)
        {
            width = 6;
        }
        
        if (height < 1)
        {
            height = 1;
        }
        if (height > 6)
        {
            height = 6;
        }
        
        width  -= 1;
        height -= 1;

        // Two commands, ESC W and ESC h. For example, 3 by 6 sends 2 and 5.
        buf.AddRange(new byte[]{ControlCodes.Esc,(byte)'W',(byte)width,ControlCodes.Esc,(byte)'h',(byte)height});
    }
    public static void WriteMultipleEmpty(List<byte> buf, int width, int height)
    {
    }
    public static void WriteCharacterSize(List<byte> buf, int width, int height)
    {
        if (width < 1)
        {
            width = 1;
        }
        if (width > 8)
        {
            width = 8;
        }
        if (height < 1)
        {
            height = 1;
        }
        if (height > 8)
        {
            height = 8;
        }
        
        width  -= 1;
        height -= 1;
        
        // Width goes in the high nibble and height in the low nibble. After clamping both are
        // 0..7, so the bits never overlap. For example, 8 by 1 gives 0x70.
        byte n = (byte)((width << 4) | (height)) ;
        buf.AddRange(new byte[] { ControlCodes.Gs, (byte)'!', (byte)n });
    }
    public static void WriteMultipleMagnificationWithEmphasis(List<byte> buf, int width, int height)
    {
        if (width < 1)
        {
            width = 1;
        }
        if (width > 2)
        {
            width = 2;
        }
       
        if (height < 1)
        {
            height = 1;
        }
        if (height > 2)
        {
            height = 2;
        }
        
        width  -= 1;
        height -= 1;

        // A third command, ESC x, gets 1 when the requested height was 1 and 0 when it was 2. For
        // example, 2 by 1 sends ESC W 1, ESC h 0, ESC x 1.
        buf.AddRange(new byte[]{ControlCodes.Esc,(byte)'W',(byte)width,ControlCodes.Esc,(byte)'h',(byte)height, ControlCodes.Esc, (byte)'x', (byte)((height == 0) ? '\x01': '\x00')});
    }
}
