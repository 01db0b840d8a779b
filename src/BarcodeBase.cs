using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using MivaDex.StarIOExtension;

/// <summary>
/// Draws a 1D barcode as one raster row of dots and its human-readable line as rows under it, for
/// printers that take the barcode as an image. Each subclass gives its symbology's patterns and
/// module widths.
/// </summary>
internal abstract class BarcodeBase
{
    /// <summary>
    /// Height in dots of the human-readable line.
    /// </summary>
    internal static readonly int HriLineCount = 24;

    private int printableWidth;
    /// <summary>
    /// One entry per dot of the row, true for a bar; null when the data could not be encoded.
    /// </summary>
    private List<bool> dots;
    private int[] characters;
    private int symbolWidth;

    protected BarcodeBase(int printableWidth)
    {
        this.printableWidth = printableWidth;
    }

    /// <summary>
    /// Code 39 and Code 93 are the only symbologies drawn as an image.
    /// </summary>
    internal static BarcodeBase Create(BarcodeSymbology symbology, int printableWidth)
    {
        switch (symbology)
        {
            case BarcodeSymbology.Code39:
                return new Code39Barcode(printableWidth);
            case BarcodeSymbology.Code93:
                return new Code93Encoder(printableWidth);
            default:
                throw new ArgumentOutOfRangeException("symbology", string.Format("{0} cannot be drawn as an image.", symbology));
        }
    }

    internal abstract void PrepareData(byte[] data, BarcodeWidth width);

    /// <summary>
    /// Returns the module pattern of the symbol, or null when a value has no pattern.
    /// </summary>
    protected abstract string BuildPattern(byte[] data);

    /// <summary>
    /// Returns the human-readable characters; 0x80 stands for a start or stop mark.
    /// </summary>
    protected abstract int[] GetHriCharacters(byte[] data);

    protected virtual byte[] Checksum(byte[] data)
    {
        return data;
    }

    /// <summary>
    /// Dots of a '1' or '0' module.
    /// </summary>
    protected virtual int GetModuleWidth(BarcodeWidth width)
    {
        return 1;
    }

    /// <summary>
    /// Dots of a narrow 'N' bar or 'n' space.
    /// </summary>
    protected virtual int GetNarrowModuleWidth(BarcodeWidth width)
    {
        return 1;
    }

    /// <summary>
    /// Dots of a wide 'W' bar or 'w' space.
    /// </summary>
    protected virtual int GetWideModuleWidth(BarcodeWidth width)
    {
        return 1;
    }

    protected static int[] CopyHriCharacters(byte[] data, int length)
    {
        int[] values = new int[length];
        for (int i = 0; i < length; i++)
        {
            values[i] = data[i];
        }
        return values;
    }

    protected int LookupWidth(BarcodeWidth width, Dictionary<BarcodeWidth, int> table)
    {
        return table[width];
    }

    /// <summary>
    /// Expands the pattern into dots and keeps the human-readable characters. Checksum runs first
    /// unless hasCheckCharacters says the data already holds them.
    /// </summary>
    protected void EncodeBars(byte[] data, BarcodeWidth width, bool hasCheckCharacters)
    {
        this.dots = null;
        this.symbolWidth = 0;
        this.characters = this.GetHriCharacters(data);

        byte[] codes = hasCheckCharacters ? data : this.Checksum(data);
        string pattern = (codes == null) ? null : this.BuildPattern(codes);
        if (pattern == null)
        {
            return;
        }

        this.dots = new List<bool>();
        foreach (char module in pattern)
        {
            int count;
            if (module == '0' || module == '1')
            {
                count = this.GetModuleWidth(width);
            }
            else if (char.ToUpper(module) == 'W')
            {
                count = this.GetWideModuleWidth(width);
            }
            else
            {
                count = this.GetNarrowModuleWidth(width);
            }

            bool bar = (module == '1') || char.IsUpper(module);
            for (int i = 0; i < count; i++)
            {
                this.dots.Add(bar);
            }
        }
    }

    /// <summary>
    /// One raster row of the bars, leftmost dot in the top bit; null when the data could not be
    /// encoded or the symbol is wider than the printable width.
    /// </summary>
    internal byte[] CreateBarRow()
    {
        if (this.dots == null || this.dots.Count > this.printableWidth)
        {
            return null;
        }

        byte[] row = new byte[(this.dots.Count + 7) / 8];
        for (int x = 0; x < this.dots.Count; x++)
        {
            if (this.dots[x])
            {
                SetDot(row, 0, x);
            }
        }
        return row;
    }

    internal void RecordSymbolSize()
    {
        this.symbolWidth = this.dots.Count;
    }

    internal int GetLineLength()
    {
        return (this.symbolWidth + 7) / 8;
    }

    /// <summary>
    /// HriLineCount rows of GetLineLength bytes with the characters centred under the symbol;
    /// null when there is nothing to draw.
    /// </summary>
    internal byte[] CreateHriImage()
    {
        if (this.symbolWidth == 0 || this.characters == null || this.characters.Length == 0)
        {
            return null;
        }

        StringBuilder text = new StringBuilder();
        foreach (int character in this.characters)
        {
            text.Append(character == 0x80 ? '*' : (char)character);
        }

        int lineLength = this.GetLineLength();
        byte[] rows = new byte[lineLength * HriLineCount];
        using (Bitmap image = new Bitmap(this.symbolWidth, HriLineCount))
        using (Graphics graphics = Graphics.FromImage(image))
        using (Font font = new Font(FontFamily.GenericMonospace, HriLineCount * 3 / 4, GraphicsUnit.Pixel))
        using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
        {
            graphics.Clear(Color.White);
            // One bit per pixel, so no grey edge pixels reach the threshold.
            graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            graphics.DrawString(text.ToString(), font, Brushes.Black, new RectangleF(0, 0, this.symbolWidth, HriLineCount), format);

            DitheredBitmap bitmap = new DitheredBitmap(image, false, -1, true, BitmapConverterRotation.Normal);
            for (int y = 0; y < HriLineCount; y++)
            {
                for (int x = 0; x < this.symbolWidth; x++)
                {
                    if (bitmap.IsBlackAt(x, y))
                    {
                        SetDot(rows, y * lineLength, x);
                    }
                }
            }
        }
        return rows;
    }

    private static void SetDot(byte[] buffer, int offset, int x)
    {
        buffer[offset + x / 8] |= (byte)(0x80 >> (x % 8));
    }
}
