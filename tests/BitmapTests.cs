/*
 * Checks the raster bytes each printer dialect's command builder writes for small bitmaps made by
 * Draw, compared as spaced hex from Hex.Of. The cases cover plain and right-rotated images,
 * diffusion of grey, a white row splitting an image into two raster blocks with a feed between
 * them, and bitmaps inside page mode. Each test takes a fresh builder from CommandBuilderFactory,
 * except the rotation test, which reuses one builder and calls Clear between its two checks.
 */
using System.Drawing;
using System.Linq;
using MivaDex.StarIOExtension;
using Xunit;

/// <summary>
/// Bitmaps through each dialect's raster encoders, in and out of page mode.
/// </summary>
public class BitmapTests
{
    [Theory]
    [InlineData(Emulation.StarPRNT, "1B 1D 58 01 01 00 04 00 02 00 00 00 00 FD FF", "1B 1D 58 01 01 00 08 00 02 00 00 00 00 F9 F0 1B 49 08")]
    [InlineData(Emulation.EscPos, "1D 76 30 00 01 00 04 00 FF FF FF FF", "1D 76 30 00 01 00 08 00 F0 F0 F0 F0 F0 F0 F0 F0 1B 4A 08")]
    [InlineData(Emulation.EscPosMobile, "1B 4C 1B 57 00 00 00 00 10 00 04 00 1B 58 34 02 04 FF 00 FF 00 FF 00 FF 00 1B 58 32 04 0C",
        "1B 4C 1B 57 00 00 00 00 08 00 10 00 1B 58 33 01 10 C8 F0 C8 00 1B 58 32 10 0C")]
    public void EncodesBitmapPlainAndRotated(Emulation emulation, string plain, string rotated)
    {
        // 16 x 4, left half black; turned right it is 4 x 16 with the top half black.
        Bitmap image = Draw(16, 4, Color.White, new Rectangle(0, 0, 8, 4));

        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(emulation);
        builder.AppendBitmap(image, false);
        Assert.Equal(plain, Hex.Of(builder.Commands));

        // Clear empties Commands, so the next assertion sees only the rotated encoding and not
        // both encodings appended together.
        builder.Clear();
        builder.AppendBitmap(image, false, BitmapConverterRotation.Right90);
        Assert.Equal(rotated, Hex.Of(builder.Commands));
    }

    [Fact]
    public void DiffusesGreyIntoBlackAndWhiteDots()
    {
        // Rectangle.Empty has no area, so the 8 x 1 image is uniformly grey, and only the
        // diffusion flag differs between the two calls below.
        Bitmap grey = Draw(8, 1, Color.FromArgb(60, 60, 60), Rectangle.Empty);

        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(Emulation.EscPos);
        builder.AppendBitmapWithAlignment(grey, false, AlignmentPosition.Center);
        builder.AppendBitmapWithAlignment(grey, true, AlignmentPosition.Center);

        // Both calls wrap their raster block in the same alignment bytes, so the outputs differ
        // only in one data byte: FF with diffusion off and 24, two of eight bits set, with it on.
        Assert.Equal("1B 61 31 1D 76 30 00 01 00 01 00 FF 1B 61 30 1B 61 31 1D 76 30 00 01 00 01 00 24 1B 61 30", Hex.Of(builder.Commands));
    }

    [Fact]
    public void FeedsBlankRowOutsideRasterBlock()
    {
        // 8 x 10, rows 0-2 and 4-9 black, row 3 white.
        Bitmap image = Draw(8, 10, Color.Black, new Rectangle(0, 3, 8, 1), Color.White);

        ICommandBuilder escPos = CommandBuilderFactory.CreateCommandBuilder(Emulation.EscPos);
        // The white row 3 splits the image into a 3-row block, a feed carrying 01 and a 6-row
        // block, 3 + 1 + 6 = 10 rows, and the position command is repeated before each block.
        escPos.AppendBitmapWithAbsolutePosition(image, false, 0);
        Assert.Equal("1B 24 00 00 1D 76 30 00 01 00 03 00 FF FF FF 1B 4A 01 1B 24 00 00 1D 76 30 00 01 00 06 00 FF FF FF FF FF FF",
            Hex.Of(escPos.Commands));

        // Run-length bodies: FE FF repeats FF three times, FB FF six times.
        ICommandBuilder star = CommandBuilderFactory.CreateCommandBuilder(Emulation.StarPRNT);
        star.AppendBitmap(image, false);
        Assert.Equal("1B 1D 58 01 01 00 03 00 02 00 00 00 00 FE FF 1B 49 01 1B 1D 58 01 01 00 06 00 02 00 00 00 00 FB FF",
            Hex.Of(star.Commands));
    }

    [Theory]
    [InlineData(Emulation.StarPRNT, "1B 1D 50 30 1B 1D 50 32 33 1B 1D 50 33 0A 00 14 00 2C 01 64 00 1B 1D 50 34 58 02 1B 1D 50 32 31 1B 6B 01 00 FF {0} 1B 49 01 1B 1D 50 37")]
    [InlineData(Emulation.EscPos, "1B 4C 1B 54 33 1B 57 0A 00 14 00 2C 01 64 00 1D 24 58 02 1B 54 31 1B 2A 21 08 00 {1} 1B 4A 01 0C")]
    public void EncodesBitmapInPageMode(Emulation emulation, string expected)
    {
        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(emulation);
        // The rectangle's 10, 20, 300 and 100 appear in both expectations as the little-endian
        // pairs 0A 00 14 00 2C 01 64 00, and the vertical position 600 appears as 58 02.
        builder.BeginPageMode(new Rectangle(10, 20, 300, 100), BitmapConverterRotation.Right90);
        builder.AppendPageModeVerticalAbsolutePosition(600);
        builder.AppendPageModeRotation(BitmapConverterRotation.Left90);
        builder.AppendBitmap(Draw(8, 1, Color.Black, Rectangle.Empty), false);
        builder.EndPageMode();

        // Each expected string uses one placeholder: StarPRNT takes {0}, the 23 zero bytes, and
        // EscPos takes {1}, the eight 80 00 00 triples, so string.Format ignores the other
        // argument.
        string padding = string.Join(" ", Enumerable.Repeat("00", 23));
        string columns = string.Join(" ", Enumerable.Repeat("80 00 00", 8));
        Assert.Equal(string.Format(expected, padding, columns), Hex.Of(builder.Commands));
    }

    [Fact]
    public void FeedsBlankBandInPageMode()
    {
        // 8 x 60 with rows 24-47 white: the blank band moves the paper like a printed one.
        Bitmap image = Draw(8, 60, Color.Black, new Rectangle(0, 24, 8, 24), Color.White);

        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(Emulation.EscPos);
        builder.BeginPageMode(new Rectangle(0, 0, 8, 60), BitmapConverterRotation.Normal);
        builder.AppendBitmap(image, false);
        builder.EndPageMode();

        string full = string.Join(" ", Enumerable.Repeat("FF", 24));
        string half = string.Join(" ", Enumerable.Repeat("FF F0 00", 8));
        // 0x18 is 24 and 0x0C is 12: the first 24-row band is followed by a 24 feed, the blank
        // band gets its own 24 feed, and the last 12 rows in FF F0 00 columns get a 12 feed, so 24
        // + 24 + 12 = 60, the page height 3C 00.
        Assert.Equal("1B 4C 1B 54 30 1B 57 00 00 00 00 08 00 3C 00 1B 2A 21 08 00 " + full + " 1B 4A 18 1B 4A 18 1B 2A 21 08 00 " + half + " 1B 4A 0C 0C",
            Hex.Of(builder.Commands));
    }

    /// <summary>
    /// Clear runs before FillRectangle so the fill is not painted over, and an empty area leaves
    /// only the background; DisplayTests reuses this helper.
    /// </summary>
    internal static Bitmap Draw(int width, int height, Color background, Rectangle area, Color? areaColor = null)
    {
        Bitmap image = new Bitmap(width, height);
        using (Graphics graphics = Graphics.FromImage(image))
        using (Brush brush = new SolidBrush(areaColor ?? Color.Black))
        {
            graphics.Clear(background);
            graphics.FillRectangle(brush, area);
        }
        return image;
    }
}
