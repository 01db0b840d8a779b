/*
 * Appends a rotation command in one of two encodings, each mapping the rotation to an ASCII digit
 * '0' through '3'.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class RotationCommands
{
    public static void AppendRotationSetting(List<byte> commands, BitmapConverterRotation rotation)
    {
        // A rotation outside these four keys throws KeyNotFoundException before anything is
        // appended, because the lookup runs while the array is built.
        Dictionary<BitmapConverterRotation, byte> rotationParam = new Dictionary<BitmapConverterRotation, byte>()
        {
            {BitmapConverterRotation.Normal,    (byte)'0'},
            {BitmapConverterRotation.Left90,    (byte)'1'},
            {BitmapConverterRotation.Rotate180, (byte)'2'},
            {BitmapConverterRotation.Right90,   (byte)'3'}
        };

        // The same five-byte command that AppendBeginPageMode writes after its opening command.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x50, 0x32, rotationParam[rotation] });
    }

    public static void AppendRotationSettingStub(List<byte> commands, BitmapConverterRotation rotation)
    {
    }

    public static void AppendRotationCommand(List<byte> commands, BitmapConverterRotation rotation)
    {
        Dictionary<BitmapConverterRotation, byte> rotationParam = new Dictionary<BitmapConverterRotation, byte>()
        {
            {BitmapConverterRotation.Normal,    (byte)'0'},
            {BitmapConverterRotation.Left90,    (byte)'1'},
            {BitmapConverterRotation.Rotate180, (byte)'2'},
            {BitmapConverterRotation.Right90,   (byte)'3'}
        };

        // The same three-byte command that AppendBeginPageModeLegacy writes after its 0x1b 0x4c
        // lead.
        commands.AddRange(new byte[] { 0x1b, 0x54, rotationParam[rotation] });
    }

    public static void AppendRotationCommandStub(List<byte> commands, BitmapConverterRotation rotation)
    {
    }
}
