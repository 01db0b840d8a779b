using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using MivaDex.StarIOExtension;
using ZXing;
using ZXing.Common;
using ZXing.PDF417;
using ZXing.PDF417.Internal;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

/// <summary>
/// Draws QR Code and PDF417 symbols as black-on-white bitmaps, encoded by ZXing.Net. The data's
/// bytes go in unchanged, and no quiet zone is drawn around the symbol.
/// </summary>
internal class BarcodeDataConverter
{
    private static readonly string CharacterSet = "ISO-8859-1";

    /// <summary>
    /// ZXing has no QR Model 1, so both models give a Model 2 symbol. Returns null when ZXing
    /// refuses the data.
    /// </summary>
    public static Bitmap QR(byte[] data, QrCodeModel model, QrCodeLevel level, int moduleSize)
    {
        Dictionary<QrCodeLevel, ErrorCorrectionLevel> levelParam = new Dictionary<QrCodeLevel, ErrorCorrectionLevel>()
        {
            {QrCodeLevel.L, ErrorCorrectionLevel.L},
            {QrCodeLevel.M, ErrorCorrectionLevel.M},
            {QrCodeLevel.Q, ErrorCorrectionLevel.Q},
            {QrCodeLevel.H, ErrorCorrectionLevel.H}
        };

        Dictionary<EncodeHintType, object> hints = CreateHints();
        hints.Add(EncodeHintType.ERROR_CORRECTION, levelParam[level]);

        return Draw(new QRCodeWriter(), BarcodeFormat.QR_CODE, data, hints, moduleSize, moduleSize);
    }

    /// <summary>
    /// As in the printers' PDF417 size commands, columns sets the symbol's rows (3..90) and rows
    /// its data columns (1..30). A value of 0 leaves that side to ZXing. Returns null when ZXing
    /// refuses the data or the size.
    /// </summary>
    public static Bitmap Pdf417(byte[] data, int columns, int rows, Pdf417Level level, int moduleWidth, int moduleHeight)
    {
        Dictionary<Pdf417Level, PDF417ErrorCorrectionLevel> levelParam = new Dictionary<Pdf417Level, PDF417ErrorCorrectionLevel>()
        {
            {Pdf417Level.ECC0, PDF417ErrorCorrectionLevel.L0},
            {Pdf417Level.ECC1, PDF417ErrorCorrectionLevel.L1},
            {Pdf417Level.ECC2, PDF417ErrorCorrectionLevel.L2},
            {Pdf417Level.ECC3, PDF417ErrorCorrectionLevel.L3},
            {Pdf417Level.ECC4, PDF417ErrorCorrectionLevel.L4},
            {Pdf417Level.ECC5, PDF417ErrorCorrectionLevel.L5},
            {Pdf417Level.ECC6, PDF417ErrorCorrectionLevel.L6},
            {Pdf417Level.ECC7, PDF417ErrorCorrectionLevel.L7},
            {Pdf417Level.ECC8, PDF417ErrorCorrectionLevel.L8}
        };

        Dictionary<EncodeHintType, object> hints = CreateHints();
        hints.Add(EncodeHintType.ERROR_CORRECTION, levelParam[level]);
        // One matrix row per symbol row, so moduleHeight alone sets the row height.
        hints.Add(EncodeHintType.PDF417_ASPECT_RATIO, PDF417AspectRatio.A1);
        hints.Add(EncodeHintType.PDF417_DIMENSIONS, new Dimensions(
            (rows == 0) ? 1 : rows, (rows == 0) ? 30 : rows,
            (columns == 0) ? 3 : columns, (columns == 0) ? 90 : columns));

        return Draw(new PDF417Writer(), BarcodeFormat.PDF_417, data, hints, moduleWidth, moduleHeight);
    }

    private static Dictionary<EncodeHintType, object> CreateHints()
    {
        return new Dictionary<EncodeHintType, object>()
        {
            {EncodeHintType.CHARACTER_SET, CharacterSet},
            {EncodeHintType.MARGIN, 0}
        };
    }

    /// <summary>
    /// Asks for the smallest matrix, one pixel a module, and draws each module as moduleWidth x
    /// moduleHeight dots.
    /// </summary>
    private static Bitmap Draw(Writer writer, BarcodeFormat format, byte[] data, Dictionary<EncodeHintType, object> hints, int moduleWidth, int moduleHeight)
    {
        BitMatrix matrix;
        try
        {
            matrix = writer.encode(Encoding.GetEncoding(CharacterSet).GetString(data), format, 0, 0, hints);
        }
        catch (WriterException)
        {
            return null;
        }
        catch (ArgumentException)
        {
            return null;
        }

        Bitmap bitmap = new Bitmap(matrix.Width * moduleWidth, matrix.Height * moduleHeight);
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            graphics.Clear(Color.White);
            for (int y = 0; y < matrix.Height; y++)
            {
                for (int x = 0; x < matrix.Width; x++)
                {
                    if (matrix[x, y])
                    {
                        graphics.FillRectangle(Brushes.Black, x * moduleWidth, y * moduleHeight, moduleWidth, moduleHeight);
                    }
                }
            }
        }
        return bitmap;
    }
}
