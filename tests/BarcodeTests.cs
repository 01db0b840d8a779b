/*
 * Checks the byte streams that the three factory dialects write for JAN13, Code128, QR Code and
 * PDF417. It then checks the raster barcode path by parsing its output back into rows of bits.
 * RasterLines splits the 'b' nL nH lines, and Bits turns each line into '0' and '1' characters,
 * leftmost dot first, so a row can be compared with a module pattern expanded by hand. Decode
 * reads drawn QR and PDF417 images back with ZXing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MivaDex.StarIOExtension;
using Xunit;
using ZXing;

/// <summary>
/// Native 1D and 2D symbol commands through the factory, and the raster barcode and symbol
/// images that no builder calls yet.
/// </summary>
public class BarcodeTests
{
    /// <summary>
    /// Each case expects three appends in a row: a 300-high barcode with HRI, a centred 50-high one
    /// without HRI, and one at position 40; {0} is filled with the twelve data bytes.
    /// </summary>
    [Theory]
    [InlineData(Emulation.StarPRNT, "1B 62 33 32 32 FF {0} 1E 1B 1D 61 31 1B 62 33 31 32 32 {0} 1E 1B 1D 61 30 1B 1D 41 28 00 1B 62 33 32 32 32 {0} 1E")]
    [InlineData(Emulation.EscPos, "1D 48 32 1D 68 FF 1D 77 03 1D 6B 43 0C {0} 1B 61 31 1D 48 30 1D 68 32 1D 77 03 1D 6B 43 0C {0} 1B 61 30 1B 24 28 00 1D 48 32 1D 68 32 1D 77 03 1D 6B 43 0C {0}")]
    [InlineData(Emulation.EscPosMobile, "1D 48 01 1D 68 FF 1D 77 03 1D 6B 43 0C {0} 0A 1B 61 31 1D 48 00 1D 68 32 1D 77 03 1D 6B 43 0C {0} 0A 1B 61 30 1B 24 28 00 1D 48 01 1D 68 32 1D 77 03 1D 6B 43 0C {0} 0A")]
    public void AppendsJan13Barcode(Emulation emulation, string expected)
    {
        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(emulation);
        byte[] data = Hex.Bytes("490123456789");
        // 300 does not fit in a byte, and every dialect writes FF rather than the wrapped 2C.
        builder.AppendBarcode(data, BarcodeSymbology.JAN13, BarcodeWidth.Mode2, 300, true);
        builder.AppendBarcodeWithAlignment(data, BarcodeSymbology.JAN13, BarcodeWidth.Mode2, 50, false, AlignmentPosition.Center);
        builder.AppendBarcodeWithAbsolutePosition(data, BarcodeSymbology.JAN13, BarcodeWidth.Mode2, 50, true, 40);

        Assert.Equal(string.Format(expected, Hex.Of(data)), Hex.Of(builder.Commands));
    }

    [Fact]
    public void ConvertsCode128DataPerDialect()
    {
        ICommandBuilder star = CommandBuilderFactory.CreateCommandBuilder(Emulation.StarPRNT);
        // The expected StarPRNT data is the five bytes of "AB%01", one more than the input "AB%1".
        star.AppendBarcode(Hex.Bytes("AB%1"), BarcodeSymbology.Code128, BarcodeWidth.Mode1, 50, false);
        Assert.Equal("1B 62 36 31 31 32 " + Hex.Of("AB%01") + " 1E", Hex.Of(star.Commands));

        ICommandBuilder mobile = CommandBuilderFactory.CreateCommandBuilder(Emulation.EscPosMobile);
        // The bytes match Code128Encoder.EncodeCodeSetB's output: "{B" plus "A{{1" is six bytes,
        // hence length 06 after GS k 'I'.
        mobile.AppendBarcode(Hex.Bytes("A{1"), BarcodeSymbology.Code128, BarcodeWidth.Mode1, 50, false);
        Assert.EndsWith("1D 6B 49 06 " + Hex.Of("{BA{{1") + " 0A", Hex.Of(mobile.Commands));

        mobile.Clear();
        // 0x0A is below 0x20, so the code set B conversion refuses the data and nothing is
        // appended, which leaves Commands empty after Clear.
        mobile.AppendBarcode(new byte[] { 0x41, 0x0A }, BarcodeSymbology.Code128, BarcodeWidth.Mode1, 50, false);
        Assert.Empty(mobile.Commands);
    }

    /// <summary>
    /// StarPRNT and EscPosMobile put a 02 00 length before the QR data 51 52, while EscPos counts
    /// three header bytes as well and writes 05 00.
    /// </summary>
    [Theory]
    [InlineData(Emulation.StarPRNT, "1B 1D 79 53 30 02 1B 1D 79 53 31 01 1B 1D 79 53 32 04 1B 1D 79 44 31 00 02 00 51 52 1B 1D 79 50 1B 1D 78 53 30 01 04 0A 1B 1D 78 53 31 02 1B 1D 78 53 32 03 1B 1D 78 53 33 04 1B 1D 78 44 01 00 50 1B 1D 78 50")]
    [InlineData(Emulation.EscPos, "1D 28 6B 04 00 31 41 32 00 1D 28 6B 03 00 31 45 31 1D 28 6B 03 00 31 43 04 1D 28 6B 05 00 31 50 30 51 52 1D 28 6B 03 00 31 51 30 1D 28 6B 03 00 30 41 0A 1D 28 6B 03 00 30 42 04 1D 28 6B 03 00 30 43 03 1D 28 6B 03 00 30 44 04 1D 28 6B 04 00 30 45 30 32 1D 28 6B 04 00 30 50 30 50 1D 28 6B 03 00 30 51 30")]
    [InlineData(Emulation.EscPosMobile, "1D 5A 02 1B 5A 00 4D 04 02 00 51 52 0A 1D 5A 00 1D 77 03 1B 5A 0A 02 04 01 00 50 0A")]
    public void AppendsQrCodeAndPdf417(Emulation emulation, string expected)
    {
        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(emulation);
        builder.AppendQrCode(Hex.Bytes("QR"), QrCodeModel.No2, QrCodeLevel.M, 4);
        builder.AppendPdf417(Hex.Bytes("P"), 4, 10, Pdf417Level.ECC2, 3, 4);

        Assert.Equal(expected, Hex.Of(builder.Commands));
    }

    [Fact]
    public void AlignsAndPositions2DSymbols()
    {
        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(Emulation.StarPRNT);
        builder.AppendQrCodeWithAlignment(Hex.Bytes("Q"), QrCodeModel.No1, QrCodeLevel.H, 9, AlignmentPosition.Right);
        // Position 10 precedes the PDF417 as 1B 1D 41 0A 00; only the aligned QR is followed by
        // left alignment.
        builder.AppendPdf417WithAbsolutePosition(Hex.Bytes("P"), 2, 0, Pdf417Level.ECC0, 1, 9, 10);

        Assert.Equal("1B 1D 61 32 1B 1D 79 53 30 01 1B 1D 79 53 31 03 1B 1D 79 53 32 08 1B 1D 79 44 31 00 01 00 51 1B 1D 79 50 1B 1D 61 30 "
            + "1B 1D 41 0A 00 1B 1D 78 53 30 01 00 01 1B 1D 78 53 31 00 1B 1D 78 53 32 02 1B 1D 78 53 33 08 1B 1D 78 44 01 00 50 1B 1D 78 50",
            Hex.Of(builder.Commands));
    }

    [Fact]
    public void DrawsCode39Rows()
    {
        List<byte> commands = new List<byte>();
        // Mode1 makes narrow modules 2 dots and wide ones 6, so each ten-module Code 39 character
        // is 3 x 6 + 7 x 2 = 32 dots. The seven characters, start and stop included, make 224.
        // Height 3 repeats the same row three times.
        BarcodeCommands.AppendBarcodeRows(commands, Hex.Bytes("12345"), BarcodeSymbology.Code39, BarcodeWidth.Mode1, 3, false, 576);

        string pattern = "NwNnWnWnNn" + "WnNwNnNnWn" + "NnWwNnNnWn" + "WnWwNnNnNn" + "NnNwWnNnWn" + "WnNwWnNnNn" + "NwNnWnWnNn";
        // Uppercase modules are bars; W and w are six dots wide, N and n two.
        string dots = string.Concat(pattern.Select(m => new string(char.IsUpper(m) ? '1' : '0', char.ToUpper(m) == 'W' ? 6 : 2)));
        List<byte[]> rows = RasterLines(commands.ToArray());
        Assert.Equal(3, rows.Count);
        Assert.All(rows, row => Assert.Equal(dots, Bits(row)));
    }

    [Fact]
    public void DrawsCode93RowWithChecks()
    {
        List<byte> commands = new List<byte>();
        // Mode2 makes each module three dots wide: 91 modules give 273 dots, stored in 35 bytes,
        // so the row ends in 7 padding zeros.
        BarcodeCommands.AppendBarcodeRows(commands, Hex.Bytes("TEST93"), BarcodeSymbology.Code93, BarcodeWidth.Mode2, 1, false, 576);

        // start, T E S T 9 3, check C = 41, check K = 6, stop, termination bar
        string modules = "101011110" + "110100110" + "110010010" + "110101100" + "110100110" + "100001010" + "101000010"
            + "101110110" + "100100010" + "101011110" + "1";
        string dots = string.Concat(modules.Select(m => new string(m, 3)));
        Assert.Equal(dots.PadRight(280, '0'), Bits(RasterLines(commands.ToArray()).Single()));
    }

    [Fact]
    public void DrawsHumanReadableLineUnderBars()
    {
        List<byte> commands = new List<byte>();
        BarcodeCommands.AppendBarcodeRows(commands, Hex.Bytes("12345"), BarcodeSymbology.Code39, BarcodeWidth.Mode1, 1, true, 576);

        byte[] bytes = commands.ToArray();
        // Three header bytes plus the 28 bytes of the single 224-dot bar row.
        int start = 3 + 28;
        Assert.Equal("1B 2A 72 59 32 00", Hex.Of(bytes.Skip(start).Take(6).ToArray()));
        Assert.Equal("1B 2A 72 59 38 00", Hex.Of(bytes.Skip(bytes.Length - 6).ToArray()));
        // Drops the six-byte commands before and after the HRI lines.
        List<byte[]> hri = RasterLines(bytes.Skip(start + 6).Take(bytes.Length - start - 12).ToArray());
        Assert.Equal(BarcodeBase.HriLineCount, hri.Count);

        // The text stands centred under the 224-dot symbol.
        string black = string.Concat(Enumerable.Range(0, 224).Select(x => hri.Any(row => Bits(row)[x] == '1') ? '1' : '0'));
        int left = black.IndexOf('1');
        int right = 223 - black.LastIndexOf('1');
        // Margins within 4 dots of each other count as centred; an image with no black pixels
        // gives -1 and fails.
        Assert.True(left > 50 && System.Math.Abs(left - right) <= 4, black);
    }

    [Fact]
    public void DrawsNothingForDataOrSymbologyWithoutImage()
    {
        List<byte> commands = new List<byte>();
        // Lowercase has no Code 39 pattern here, so nothing is written even with HRI on.
        BarcodeCommands.AppendBarcodeRows(commands, Hex.Bytes("abc"), BarcodeSymbology.Code39, BarcodeWidth.Mode1, 3, true, 576);
        // The Mode3 symbol is wider than the 200 printable dots, so CreateBarRow returns null and
        // nothing is written.
        BarcodeCommands.AppendBarcodeRows(commands, Hex.Bytes("1234567890"), BarcodeSymbology.Code39, BarcodeWidth.Mode3, 3, true, 200);
        Assert.Empty(commands);

        // BarcodeBase.Create draws only Code 39 and Code 93, so UPCE throws.
        Assert.Throws<System.ArgumentOutOfRangeException>(() =>
            BarcodeCommands.AppendBarcodeRows(commands, Hex.Bytes("123456"), BarcodeSymbology.UPCE, BarcodeWidth.Mode1, 3, false, 576));
    }

    [Fact]
    public void DrawsQrCodeAsRaster()
    {
        byte[] data = Hex.Bytes("https://example.com");
        Bitmap symbol = BarcodeDataConverter.QR(data, QrCodeModel.No2, QrCodeLevel.M, 4);

        // ZXing is asked for no margin, so the bitmap is the symbol alone: square and a whole
        // number of 4-dot modules wide.
        Assert.Equal(symbol.Width, symbol.Height);
        Assert.Equal(0, symbol.Width % 4);
        Assert.Equal("https://example.com", Decode(symbol, BarcodeFormat.QR_CODE));

        List<byte> commands = new List<byte>();
        QrCodeCommands.AppendQrCodeBitmap(commands, data, QrCodeModel.No2, QrCodeLevel.M, 4, 0);
        // One raster line for each pixel row of the drawn symbol.
        Assert.Equal(symbol.Height, RasterLines(commands.ToArray()).Count);

        // Null data appends no lines for either symbol, so the count stays the same.
        QrCodeCommands.AppendQrCodeBitmap(commands, null, QrCodeModel.No2, QrCodeLevel.M, 4, 0);
        Pdf417Commands.AppendPdf417Bitmap(commands, null, 3, 0, Pdf417Level.ECC2, 3, 3, 0);
        Assert.Equal(symbol.Height, RasterLines(commands.ToArray()).Count);
    }

    /// <summary>
    /// The pair 0, 0 leaves both sides to ZXing, while 12, 2 fixes them; BarcodeDataConverter takes
    /// columns as the row count.
    /// </summary>
    [Theory]
    [InlineData(0, 0)]
    [InlineData(12, 2)]
    public void DrawsPdf417AsRaster(int columns, int rows)
    {
        List<byte> commands = new List<byte>();
        Pdf417Commands.AppendPdf417Bitmap(commands, Hex.Bytes("PDF417 sample 123"), columns, rows, Pdf417Level.ECC2, 2, 6, 0);

        List<byte[]> lines = RasterLines(commands.ToArray());
        // Rebuilds the image from the raster bytes, eight pixels per byte, so the decode checks
        // the emitted lines themselves.
        Bitmap drawn = new Bitmap(lines[0].Length * 8, lines.Count);
        for (int y = 0; y < lines.Count; y++)
        {
            string bits = Bits(lines[y]);
            for (int x = 0; x < bits.Length; x++)
            {
                drawn.SetPixel(x, y, bits[x] == '1' ? Color.Black : Color.White);
            }
        }
        Assert.Equal("PDF417 sample 123", Decode(drawn, BarcodeFormat.PDF_417));
    }

    /// <summary>
    /// Decodes the symbol with a white border added, as the bitmap itself has no quiet zone.
    /// </summary>
    private static string Decode(Bitmap symbol, BarcodeFormat format)
    {
        // 20 pixels of white on each side, hence 40 added to each dimension.
        Bitmap framed = new Bitmap(symbol.Width + 40, symbol.Height + 40);
        using (Graphics graphics = Graphics.FromImage(framed))
        {
            graphics.Clear(Color.White);
            graphics.DrawImage(symbol, 20, 20, symbol.Width, symbol.Height);
        }
        BarcodeReader reader = new BarcodeReader();
        reader.Options.PossibleFormats = new[] { format };
        reader.Options.PureBarcode = true;
        // A failed decode gives null through ?., and the calling assert then reports the mismatch.
        return reader.Decode(framed)?.Text;
    }

    /// <summary>
    /// The data of each 'b' nL nH raster line; any other command in between is an error here.
    /// </summary>
    private static List<byte[]> RasterLines(byte[] bytes)
    {
        List<byte[]> lines = new List<byte[]>();
        for (int i = 0; i < bytes.Length;)
        {
            Assert.Equal((byte)'b', bytes[i]);
            // Little-endian length, so a 28-byte line starts 62 1C 00.
            int length = bytes[i + 1] + bytes[i + 2] * 256;
            lines.Add(bytes.Skip(i + 3).Take(length).ToArray());
            i += 3 + length;
        }
        return lines;
    }

    private static string Bits(byte[] row)
    {
        // Each byte becomes eight digits, high bit first, which matches SetDot putting the
        // leftmost dot in the top bit.
        return string.Concat(row.Select(b => System.Convert.ToString(b, 2).PadLeft(8, '0')));
    }
}
