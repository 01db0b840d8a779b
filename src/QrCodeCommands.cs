/*
 * Encodes a QR code request as command bytes, either through command forms that pass the raw data
 * and its length, or by rendering the symbol with BarcodeDataConverter.QR and raster-encoding the
 * image. The command forms differ in how they write model and level (binary values, ASCII digits
 * or ASCII letters) and in whether the length counts bytes beyond the data. Null data appends
 * nothing, the module size is clamped to 2..8 before use, and lengths are written low byte first.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class QrCodeCommands
{
    private static readonly int MinimumModuleSize = 2;
    private static readonly int MaximumModuleSize = 8;

    public static void AppendQrCodeStandard(List<byte> commands, byte[] data, QrCodeModel model, QrCodeLevel level, int moduleSize)
    {
        if (data == null)
        {
            return;
        }

        // Dictionary.
        Dictionary<QrCodeModel, byte> modelParam = new Dictionary<QrCodeModel, byte>()
        {
            {QrCodeModel.No1, (byte)0x01},
            {QrCodeModel.No2, (byte)0x02}
        };
        // Model and level are sent as binary values here, unlike the ASCII forms used by the
        // stored and legacy commands.
        Dictionary<QrCodeLevel, byte> levelParam = new Dictionary<QrCodeLevel, byte>()
        {
            {QrCodeLevel.L, (byte)0x00},
            {QrCodeLevel.M, (byte)0x01},
            {QrCodeLevel.Q, (byte)0x02},
            {QrCodeLevel.H, (byte)0x03}
        };

        // Check ranges.
        if (moduleSize < MinimumModuleSize) { moduleSize = MinimumModuleSize; }
        if (moduleSize > MaximumModuleSize) { moduleSize = MaximumModuleSize; }

        // Create command.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x79, 0x53, 0x30, modelParam[model] });     // Specify the model of the QR Code symbology. 
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x79, 0x53, 0x31, levelParam[level] });     // Specify Error Correction Level for the QR Code.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x79, 0x53, 0x32, (byte)moduleSize });      // Specify module size of the QR Code.

        // Data length is written low byte then high byte; 1000 bytes gives 232 and 3.
        int DataLengthL = data.Length % (0x0100);
        int DataLengthH = data.Length / (0x0100);

        // The data command has a fixed 0x31 0x00 pair between its lead and the length.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x79, 0x44, 0x31, 0x00, (byte)DataLengthL, (byte)DataLengthH });
        commands.AddRange(data);

        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x79, 0x50 });
    }

    public static void AppendQrCodeBitmap(List<byte> commands, byte[] data, QrCodeModel model, QrCodeLevel level, int moduleSize, int width)
    {
        if (data == null)
        {
            return;
        }

        // Check ranges.
        if (moduleSize < MinimumModuleSize) { moduleSize = MinimumModuleSize; }
        if (moduleSize > MaximumModuleSize) { moduleSize = MaximumModuleSize; }

        // Create bitmap.
        System.Drawing.Bitmap bitmap = BarcodeDataConverter.QR(data, model, level, moduleSize);
        // The converter receives the clamped module size; a null bitmap appends nothing.
        if (bitmap == null)
        {
            return;
        }

        // The source bitmap is disposed before encoding, so only rasterBitmap is used from here
        // on; width goes to the encoder unchanged.
        DitheredBitmap rasterBitmap = new DitheredBitmap(bitmap, false, -1, true, BitmapConverterRotation.Normal);
        bitmap.Dispose();
        RasterEncoder.EncodeBitmapRaw(commands, rasterBitmap, width, true);
    }

    public static void AppendQrCodeStored(List<byte> commands, byte[] data, QrCodeModel model, QrCodeLevel level, int moduleSize)
    {
        if (data == null)
        {
            return;
        }

        // Dictionary.
        Dictionary<QrCodeModel, byte> modelParam = new Dictionary<QrCodeModel, byte>()
        {
            {QrCodeModel.No1, (byte)'1'},
            {QrCodeModel.No2, (byte)'2'}
        };
        // Model and level are ASCII digits in this form: model '1' or '2', level '0' to '3'.
        Dictionary<QrCodeLevel, byte> levelParam = new Dictionary<QrCodeLevel, byte>()
        {
            {QrCodeLevel.L, (byte)'0'},
            {QrCodeLevel.M, (byte)'1'},
            {QrCodeLevel.Q, (byte)'2'},
            {QrCodeLevel.H, (byte)'3'}
        };

        // Check ranges.
        if (moduleSize < MinimumModuleSize) { moduleSize = MinimumModuleSize; }
        if (moduleSize > MaximumModuleSize) { moduleSize = MaximumModuleSize; }

        // Create command.
        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, 0x04, 0x00, 0x31, 0x41, modelParam[model], 0x00 });
        // The model was sent first with a trailing 0x00; level comes before module size.
        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, 0x03, 0x00, 0x31, 0x45, levelParam[level] });
        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, 0x03, 0x00, 0x31, 0x43, (byte)moduleSize });

        // The length counts the data plus the three bytes 0x31 0x50 0x30 that precede it; 100
        // bytes gives 103, written as 103 and 0.
        int DataLengthL = (data.Length + 3) % (0x0100);
        int DataLengthH = (data.Length + 3) / (0x0100);

        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, (byte)DataLengthL, (byte)DataLengthH, 0x31, 0x50, 0x30 });
        commands.AddRange(data);

        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, 0x03, 0x00, 0x31, 0x51, 0x30 });
    }

    public static void AppendQrCodeLegacy(List<byte> commands, byte[] data, QrCodeModel model, QrCodeLevel level, int moduleSize)
    {
        if (data == null)
        {
            return;
        }

        // Dictionary.
        Dictionary<QrCodeLevel, byte> levelParam = new Dictionary<QrCodeLevel, byte>()
        {
            {QrCodeLevel.L, (byte)'L'},
            {QrCodeLevel.M, (byte)'M'},
            {QrCodeLevel.Q, (byte)'Q'},
            {QrCodeLevel.H, (byte)'H'}
        };

        // Check ranges.
        if (moduleSize < MinimumModuleSize) { moduleSize = MinimumModuleSize; }
        if (moduleSize > MaximumModuleSize) { moduleSize = MaximumModuleSize; }

        // Create command.
        commands.AddRange(new byte[] { 0x1d, 0x5a, 0x02 });                             // Specify the QR Code of Symbology.
        int DataLengthL = data.Length % (0x0100);
        int DataLengthH = data.Length / (0x0100);
        // The level is sent as its letter 'L', 'M', 'Q' or 'H' after a fixed 0x00 byte, followed
        // by the module size and the length computed above.
        commands.AddRange(new byte[] { 0x1b, 0x5a, 0x00, levelParam[level], (byte)moduleSize, (byte)DataLengthL, (byte)DataLengthH });
        commands.AddRange(data);

        // A single 0x0a byte ends the sequence after the data.
        commands.AddRange(new byte[] { 0x0a });
    }

    public static void AppendQrCodeStub(List<byte> commands, byte[] data, QrCodeModel model, QrCodeLevel level, int moduleSize)
    {
    }
}
