/*
 * Builds command bytes that open a positioned, rotated area, set an absolute vertical position and
 * end the area, appending them to a caller-owned List<byte>. Each operation has a long form whose
 * commands share the 0x1b 0x1d 0x50 prefix and a shorter form built from different lead bytes.
 * Every multi-byte number is written low byte first. The methods only append to the caller's list,
 * so the order of the calls decides the order of the commands.
 */
using System.Collections.Generic;
using System.Drawing;
using MivaDex.StarIOExtension;

internal class PageModeCommands
{
    public static void AppendBeginPageMode(List<byte> commands, Rectangle recArea, BitmapConverterRotation rotation)
    {
        // Maps each rotation to an ASCII digit byte, '0' through '3'; a rotation outside these
        // four keys makes the indexer throw KeyNotFoundException.
        Dictionary<BitmapConverterRotation, byte> rotationParam = new Dictionary<BitmapConverterRotation, byte>()
        {
            {BitmapConverterRotation.Normal,    (byte)'0'}, 
            {BitmapConverterRotation.Left90,    (byte)'1'},
            {BitmapConverterRotation.Rotate180, (byte)'2'},
            {BitmapConverterRotation.Right90,   (byte)'3'}
        };

        // The opening command goes in before the rotation and area commands, so the three always
        // land in the list in this fixed order.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x50, 0x30 });
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x50, 0x32, rotationParam[rotation] });

        // Each coordinate and size is split into a low byte (remainder by 256) and a high byte
        // (quotient by 256), which covers values 0 to 65535; for example a width of 832 gives wL
        // 64 and wH 3.
        byte xL = (byte)(recArea.X % (0x0100));
        byte xH = (byte)(recArea.X / (0x0100));
        byte yL = (byte)(recArea.Y % (0x0100));
        byte yH = (byte)(recArea.Y / (0x0100));

        byte wL = (byte)(recArea.Width % (0x0100));
        byte wH = (byte)(recArea.Width / (0x0100));
        byte hL = (byte)(recArea.Height % (0x0100));
        byte hH = (byte)(recArea.Height / (0x0100));

        // The area parameters follow in x, y, width, height order, each as a low byte then a high
        // byte.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x50, 0x33, xL, xH, yL, yH, wL, wH, hL, hH });
    }

    public static void AppendBeginPageModeStub(List<byte> commands, Rectangle recArea, BitmapConverterRotation rotation)
    {
    }

    public static void AppendBeginPageModeLegacy(List<byte> commands, Rectangle recArea, BitmapConverterRotation rotation)
    {
        Dictionary<BitmapConverterRotation, byte> rotationParam = new Dictionary<BitmapConverterRotation, byte>()
        {
            {BitmapConverterRotation.Normal,    (byte)'0'}, 
            {BitmapConverterRotation.Left90,    (byte)'1'},
            {BitmapConverterRotation.Rotate180, (byte)'2'},
            {BitmapConverterRotation.Right90,   (byte)'3'}
        };

        // Same area and rotation as AppendBeginPageMode, using the shorter command form; the byte
        // order of the area parameters matches.
        commands.AddRange(new byte[] { 0x1b, 0x4c });
        // Rotation is the same ASCII digit as in the long form, but after a two-byte lead instead
        // of the five-byte command.
        commands.AddRange(new byte[] { 0x1b, 0x54, rotationParam[rotation] });

        byte xL = (byte)(recArea.X % (0x0100));
        byte xH = (byte)(recArea.X / (0x0100));
        byte yL = (byte)(recArea.Y % (0x0100));
        byte yH = (byte)(recArea.Y / (0x0100));

        byte wL = (byte)(recArea.Width % (0x0100));
        byte wH = (byte)(recArea.Width / (0x0100));
        byte hL = (byte)(recArea.Height % (0x0100));
        byte hH = (byte)(recArea.Height / (0x0100));

        commands.AddRange(new byte[] { 0x1b, 0x57, xL, xH, yL, yH, wL, wH, hL, hH });
    }

    public static void AppendBeginPageModeLegacyStub(List<byte> commands, Rectangle recArea, BitmapConverterRotation rotation)
    {
    }
}

internal class PageModeEndCommands
{
    public static void AppendEndPageMode(List<byte> commands)
    {
        // A single four-byte command with the same 0x1b 0x1d 0x50 prefix that AppendBeginPageMode
        // uses.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x50, 0x37 });
    }

    public static void AppendEndPageModeStub(List<byte> commands)
    {
    }

    public static void AppendEndPageModeLegacy(List<byte> commands)
    {
        // The short form ends with the single byte ControlCodes.Ff rather than a prefixed command.
        commands.Add(ControlCodes.Ff);
    }

    public static void AppendEndPageModeLegacyStub(List<byte> commands)
    {
    }
}

internal class PositionCommands
{
    public static void AppendAbsolutePosition(List<byte> commands, int verticalPosition)
    {
        // Position split low byte first, e.g. 600 gives 88 and 2.
        byte positionL = (byte)(verticalPosition % (0x0100));
        byte positionH = (byte)(verticalPosition / (0x0100));

        // The two position bytes follow the same 0x1b 0x1d 0x50 prefix that the long-form begin
        // and end commands use.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x50, 0x34, positionL, positionH });
    }

    public static void AppendAbsolutePositionStub(List<byte> commands, int verticalPosition)
    {
    }

    public static void AppendAbsolutePositionLegacy(List<byte> commands, int verticalPosition)
    {
        // Split exactly as in AppendAbsolutePosition; only the two-byte lead in front of the
        // position differs.
        byte positionL = (byte)(verticalPosition % (0x0100));
        byte positionH = (byte)(verticalPosition / (0x0100));

        commands.AddRange(new byte[] { 0x1d, 0x24, positionL, positionH });
    }

    public static void AppendAbsolutePositionLegacyStub(List<byte> commands, int verticalPosition)
    {
    }
}
