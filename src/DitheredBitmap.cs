/*
 * Turns a bitmap into a black-and-white pixel grid for printing. The constructor works on a copy:
 * it rotates it, resizes it with nearest-neighbour sampling, and copies the pixels into a padded
 * Color array. It then optionally replaces every pixel with pure black or white by error
 * diffusion. IsBlackAt classifies any pixel in the grid, including padding cells, which read as
 * white. Width and Height describe the image area only, and the array is larger than that.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaDex.StarIOExtension;

class DitheredBitmap
{
    public Color[,] Pixels { get; private set; }

    public int Height { get; private set; }

    public int Width { get; private set; }

    public DitheredBitmap(Bitmap image, bool diffuse, int width, bool bothScale, BitmapConverterRotation rotation)
    {
        // The caller's image is never rotated or disposed; only this copy is.
        Bitmap bitmap = new Bitmap(image);
        bitmap.RotateFlip(ToRotateFlipType(rotation));

        // A non-positive width means keep the rotated width, so with bothScale the scale is 1.
        if (width <= 0)
            width = bitmap.Width;

        int height = bitmap.Height;

        // Scales height in proportion to width. For example, a 400×300 image at width 200 gives a
        // scale of 0.5 and a height of 150. Without bothScale the height stays 300 and the image
        // is stretched horizontally only.
        if (bothScale)
        {
            double scale = (double)width / (double)bitmap.Width;
            height = (int)(height * scale);
        }

        // The using block disposes the rotated copy once the resized bitmap has replaced it.
        using (Bitmap rotated = bitmap)
            bitmap = ResizeNearest(rotated, width, height);

        Pixels = CopyPixels(bitmap);
        bitmap.Dispose();
        // Width and Height must be set before ApplyErrorDiffusion, which sizes its error grid and
        // loops from them.
        Height = height;
        Width = width;

        if (diffuse)
            ApplyErrorDiffusion();
    }

    private RotateFlipType ToRotateFlipType(BitmapConverterRotation rotation)
    {
        switch (rotation)
        {
            case BitmapConverterRotation.Right90:
                return RotateFlipType.Rotate90FlipNone;
            case BitmapConverterRotation.Left90:
                return RotateFlipType.Rotate270FlipNone;
            case BitmapConverterRotation.Rotate180:
                return RotateFlipType.Rotate180FlipNone;
            default:
                return RotateFlipType.RotateNoneFlipNone;
        }
    }

    /// <summary>
    /// Nearest-neighbour sampling keeps hard edges instead of blending pixels into greys.
    /// </summary>
    public static Bitmap ResizeNearest(Bitmap image, int width, int height)
    {
        Bitmap resized = new Bitmap(width, height);
        using (Graphics graphics = Graphics.FromImage(resized))
        {
            graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            graphics.DrawImage(image, 0, 0, resized.Width, resized.Height);
        }
        return resized;
    }

    /// <summary>
    /// The padding cells keep default(Color), whose alpha is 0, so IsBlackAt reports them as white.
    /// </summary>
    private Color[,] CopyPixels(Bitmap image)
    {
        // Padded so that encoders may read whole blocks past the right and bottom edges.
        Color[,] pixels = new Color[image.Width + 7, image.Height + 7];

        for (int y = 0; y < image.Height; y++)
        {
            for (int x = 0; x < image.Width; x++)
            {
                pixels[x, y] = image.GetPixel(x, y);
            }
        }

        return pixels;
    }

    public bool IsBlackAt(int x, int y)
    {
        Color color = Pixels[x, y];

        if (color.A == 0)
            return false;

        // Integer mean of the channels. For example, (100, 120, 140) averages to 120, which is
        // below 127 and so black.
        return (color.R + color.G + color.B) / 3 < 127;
    }

    private void ApplyErrorDiffusion()
    {
        // Sized to the image area only, with no padding. Rows alternate direction, so error is
        // pushed away from the side each row started on.
        int[,] errors = new int[Width, Height];

        for (int y = 0; y < Height; y++)
        {
            if ((y & 1) == 0)
                errors = DiffuseRowLeftToRight(errors, y);
            else
                errors = DiffuseRowRightToLeft(errors, y);
        }
    }

    private int[,] DiffuseRowLeftToRight(int[,] errors, int y)
    {
        for (int x = 0; x < Width; x++)
        {
            // Accumulates darkness (255 minus brightness) plus any error carried in. Crossing 255
            // prints black and keeps only the excess.
            errors[x, y] += 255 - GetEnhancedBrightness(x, y);

            if (errors[x, y] >= 255)
            {
                Pixels[x, y] = Color.Black;
                errors[x, y] -= 255;
            }
            else
            {
                Pixels[x, y] = Color.White;
            }

            // The error is split in sixteenths: 7 to the next pixel in the row, 5 below, 3
            // below-behind and 1 below-ahead. Integer division drops the remainder, so an error of
            // 20 gives a share of 1, passes on 16 and loses 4.
            int share = errors[x, y] / 16;

            if (x < Width - 1)
                errors[x + 1, y] += share * 7;

            if (y < Height - 1)
            {
                errors[x, y + 1] += share * 5;

                if (x > 0)
                    errors[x - 1, y + 1] += share * 3;

                if (x < Width - 1)
                    errors[x + 1, y + 1] += share;
            }
        }

        return errors;
    }

    /// <summary>
    /// Mirror of the left-to-right pass, with ahead meaning x − 1. Each pixel's colour is read
    /// once, before it is overwritten with black or white.
    /// </summary>
    private int[,] DiffuseRowRightToLeft(int[,] errors, int y)
    {
        for (int x = Width - 1; x >= 0; x--)
        {
            errors[x, y] += 255 - GetEnhancedBrightness(x, y);

            if (errors[x, y] >= 255)
            {
                Pixels[x, y] = Color.Black;
                errors[x, y] -= 255;
            }
            else
            {
                Pixels[x, y] = Color.White;
            }

            int share = errors[x, y] / 16;

            if (x > 0)
                errors[x - 1, y] += share * 7;

            if (y < Height - 1)
            {
                errors[x, y + 1] += share * 5;

                if (x < Width - 1)
                    errors[x + 1, y + 1] += share * 3;

                if (x > 0)
                    errors[x - 1, y + 1] += share;
            }
        }

        return errors;
    }

    private int GetEnhancedBrightness(int x, int y)
    {
        Color color = Pixels[x, y];
        float factor = 1.5f;

        // Transparent pixels count as full white, so they contribute no error.
        if (color.A == 0)
            return 255;

        // Brightness is the channel mean times 1.5, truncated and capped at 255. Any mean of 170
        // or more becomes pure white and adds no darkness; a mean of 100 becomes 150, giving
        // darkness 105.
        int brightness = (int)((float)((color.R + color.G + color.B) / 3d) * factor);

        if (brightness > 255)
            brightness = 255;

        return brightness;
    }
}
