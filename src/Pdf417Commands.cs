/*
 * Encodes a PDF417 barcode request as command bytes, either through three command forms that pass
 * the raw data with its length, or by rendering the symbol with BarcodeDataConverter.Pdf417 and
 * raster-encoding the image with RasterEncoder.EncodeBitmapRaw. Before any byte is written, null
 * data makes a method return with the list untouched, and columns, rows and module sizes are
 * normalised against the shared limits below. The forms differ in how they write the level (binary
 * or ASCII digit), in the order of rows and columns, and in whether the length counts bytes beyond
 * the data.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class Pdf417Commands
{
    /// <summary>
    /// Module width and height limits; every form clamps to 2..8, except that AppendPdf417Legacy
    /// caps the height at 5.
    /// </summary>
    private static readonly int MinimumModuleWidth = 2;     //[m]
    private static readonly int MaximumModuleWidth = 8;     //[m]
    private static readonly int MinimumModuleHeight = 2;    //[n]
    private static readonly int MaximumModuleHeight = 8;    //[n]
    /// <summary>
    /// Column and row limits; the standard, bitmap and symbol forms turn a value below the minimum
    /// into 0 instead of raising it, while values above the maximum are clamped.
    /// </summary>
    private static readonly int MinimumColumns = 3;
    private static readonly int MaximumColumns = 90;
    private static readonly int MinimumRows = 1;
    private static readonly int MaximumRows = 30;

    public static void AppendPdf417Standard(List<byte> commands, byte[] data, int columns, int rows, Pdf417Level level, int moduleWidth, int moduleHeight)
    {
        // Null data appends nothing; empty data still produces the full command sequence, with a
        // length of 0 and 0.
        if (data == null)
        {
            return;
        }

        // Dictionary
        Dictionary<Pdf417Level, byte> levelParam = new Dictionary<Pdf417Level, byte>()
        {
            {Pdf417Level.ECC0,  (byte)0},
            {Pdf417Level.ECC1,  (byte)1},
            {Pdf417Level.ECC2,  (byte)2},
            {Pdf417Level.ECC3,  (byte)3},
            {Pdf417Level.ECC4,  (byte)4},
            {Pdf417Level.ECC5,  (byte)5},
            {Pdf417Level.ECC6,  (byte)6},
            {Pdf417Level.ECC7,  (byte)7},
            {Pdf417Level.ECC8,  (byte)8}
        };

        // Check ranges.
        if (columns < MinimumColumns) { columns = 0; }
        if (columns > MaximumColumns) { columns = MaximumColumns; }
        if (rows < MinimumRows) { rows = 0; }
        if (rows > MaximumRows) { rows = MaximumRows; }
        // If both counts ended at 0, rows is set to 1; for example columns 2 and rows 0 both
        // become 0 above, and then rows becomes 1.
        if (columns == 0 && rows == 0) { rows = 1; }

        if (moduleWidth < MinimumModuleWidth) { moduleWidth = MinimumModuleWidth; }
        if (moduleWidth > MaximumModuleWidth) { moduleWidth = MaximumModuleWidth; }
        if (moduleHeight < MinimumModuleHeight) { moduleHeight = MinimumModuleHeight; }
        if (moduleHeight > MaximumModuleHeight) { moduleHeight = MaximumModuleHeight; }

        // Create command.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x78, 0x53, 0x30, 0x01, (byte)columns, (byte)rows, });
        // Levels ECC0 to ECC8 go out as binary values 0 to 8, unlike the ASCII digits that
        // AppendPdf417Symbol writes.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x78, 0x53, 0x31, levelParam[level] });
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x78, 0x53, 0x32, (byte)moduleWidth });
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x78, 0x53, 0x33, (byte)moduleHeight });

        // Data length is written low byte then high byte; 300 bytes gives 44 and 1.
        int DataLengthL = data.Length % (0x0100);
        int DataLengthH = data.Length / (0x0100);

        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x78, 0x44, (byte)DataLengthL, (byte)DataLengthH });
        commands.AddRange(data);

        // A four-byte command with no parameters follows the data.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x78, 0x50 });
    }

    public static void AppendPdf417Bitmap(List<byte> commands, byte[] data, int columns, int rows, Pdf417Level level, int moduleWidth, int moduleHeight, int width)
    {
        if (data == null)
        {
            return;
        }

        // Check ranges
        if (columns < MinimumColumns) { columns = 0; }
        if (columns > MaximumColumns) { columns = MaximumColumns; }
        if (rows < MinimumRows) { rows = 0; }
        if (rows > MaximumRows) { rows = MaximumRows; }
        if (columns == 0 && rows == 0) { rows = 1; }

        if (moduleWidth < MinimumModuleWidth) { moduleWidth = MinimumModuleWidth; }
        if (moduleWidth > MaximumModuleWidth) { moduleWidth = MaximumModuleWidth; }
        if (moduleHeight < MinimumModuleHeight) { moduleHeight = MinimumModuleHeight; }
        if (moduleHeight > MaximumModuleHeight) { moduleHeight = MaximumModuleHeight; }

        // Create bitmap.
        System.Drawing.Bitmap bitmap = BarcodeDataConverter.Pdf417(data, columns, rows, level, moduleWidth, moduleHeight);
        // The converter receives the already normalised columns, rows and module sizes; a null
        // bitmap appends nothing.
        if (bitmap == null)
        {
            return;
        }

        // The source bitmap is disposed right after the DitheredBitmap is built and before
        // encoding, so the encoding step reads only rasterBitmap; width is passed to the encoder
        // unchanged.
        DitheredBitmap rasterBitmap = new DitheredBitmap(bitmap, false, -1, true, BitmapConverterRotation.Normal);
        bitmap.Dispose();
        RasterEncoder.EncodeBitmapRaw(commands, rasterBitmap, width, true);
    }

    public static void AppendPdf417Symbol(List<byte> commands, byte[] data, int columns, int rows, Pdf417Level level, int moduleWidth, int moduleHeight)
    {
        if (data == null)
        {
            return;
        }

        // Dictionary
        Dictionary<Pdf417Level, byte> levelParam = new Dictionary<Pdf417Level, byte>()
        {
            {Pdf417Level.ECC0,  (byte)'0'},
            {Pdf417Level.ECC1,  (byte)'1'},
            {Pdf417Level.ECC2,  (byte)'2'},
            {Pdf417Level.ECC3,  (byte)'3'},
            {Pdf417Level.ECC4,  (byte)'4'},
            {Pdf417Level.ECC5,  (byte)'5'},
            {Pdf417Level.ECC6,  (byte)'6'},
            {Pdf417Level.ECC7,  (byte)'7'},
            {Pdf417Level.ECC8,  (byte)'8'}
        };

        // Check ranges.
        if (columns < MinimumColumns) { columns = 0; }
        if (columns > MaximumColumns) { columns = MaximumColumns; }
        if (rows < MinimumRows) { rows = 0; }
        if (rows > MaximumRows) { rows = MaximumRows; }
        if (columns == 0 && rows == 0) { rows = 1; }

        if (moduleWidth < MinimumModuleWidth) { moduleWidth = MinimumModuleWidth; }
        if (moduleWidth > MaximumModuleWidth) { moduleWidth = MaximumModuleWidth; }
        if (moduleHeight < MinimumModuleHeight) { moduleHeight = MinimumModuleHeight; }
        if (moduleHeight > MaximumModuleHeight) { moduleHeight = MaximumModuleHeight; }

        // Create command.
        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, 0x03, 0, 0x30, 0x41, (byte)rows });
        // Rows are sent before columns here, the reverse of the standard form, and each setting
        // command repeats the same 0x1d 0x28 0x6b lead.
        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, 0x03, 0, 0x30, 0x42, (byte)columns });
        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, 0x03, 0, 0x30, 0x43, (byte)moduleWidth });
        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, 0x03, 0, 0x30, 0x44, (byte)moduleHeight });
        // The level goes out as an ASCII digit '0' to '8' after a fixed 0x30 byte.
        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, 0x04, 0, 0x30, 0x45, 0x30, levelParam[level] });

        // The length counts the data plus the three bytes 0x30 0x50 0x30 that precede it in the
        // same command; 300 bytes gives 303, written as 47 and 1.
        int DataLengthL = (data.Length + 3) % (0x0100);
        int DataLengthH = (data.Length + 3) / (0x0100);

        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, (byte)DataLengthL, (byte)DataLengthH, 0x30, 0x50, 0x30 });
        commands.AddRange(data);

        commands.AddRange(new byte[] { 0x1d, 0x28, 0x6b, 0x03, 0, 0x30, 0x51, 0x30 });
    }

    public static void AppendPdf417Legacy(List<byte> commands, byte[] data, int columns, int rows, Pdf417Level level, int moduleWidth, int moduleHeight)
    {
        if (data == null)
        {
            return;
        }

        // Dictionary
        Dictionary<Pdf417Level, byte> levelParam = new Dictionary<Pdf417Level, byte>()
        {
            {Pdf417Level.ECC0,  (byte)0},
            {Pdf417Level.ECC1,  (byte)1},
            {Pdf417Level.ECC2,  (byte)2},
            {Pdf417Level.ECC3,  (byte)3},
            {Pdf417Level.ECC4,  (byte)4},
            {Pdf417Level.ECC5,  (byte)5},
            {Pdf417Level.ECC6,  (byte)6},
            {Pdf417Level.ECC7,  (byte)7},
            {Pdf417Level.ECC8,  (byte)8}
        };

        // Check ranges.
        if (rows < MinimumRows) { rows = MinimumRows; }
        // Rows are raised to 1 here rather than set to 0, so the value sent is always within
        // 1..30.
        if (rows > MaximumRows) { rows = MaximumRows; }

        if (moduleWidth < MinimumModuleWidth) { moduleWidth = MinimumModuleWidth; }
        if (moduleWidth > MaximumModuleWidth) { moduleWidth = MaximumModuleWidth; }
        if (moduleHeight < MinimumModuleHeight) { moduleHeight = MinimumModuleHeight; }
        // Module height is capped at 5 in this form instead of MaximumModuleHeight.
        if (moduleHeight > 5) { moduleHeight = 5; }

        // Create command.
        commands.AddRange(new byte[] { 0x1d, 0x5a, 0x00 });
        commands.AddRange(new byte[] { 0x1d, 0x77, (byte)moduleWidth });

        int DataLengthL = data.Length % (0x0100);
        int DataLengthH = data.Length / (0x0100);

        // One command carries rows, level, module height and the data length, low byte first;
        // moduleWidth goes out in its own command above.
        commands.AddRange(new byte[] { 0x1b, 0x5a, (byte)rows, levelParam[level], (byte)moduleHeight, (byte)DataLengthL, (byte)DataLengthH });
        commands.AddRange(data);
        // A single 0x0a byte follows the data.
        commands.Add(0x0a);
    }

    public static void AppendPdf417Stub(List<byte> commands, byte[] data, int columns, int rows, Pdf417Level level, int moduleWidth, int moduleHeight)
    {
    }
}
