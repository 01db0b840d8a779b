/*
 * Builds the byte stream for a 160 by 40 dot display. Each Append method adds one fixed control
 * sequence to a shared list in call order, with enum choices, coordinates and glyph data turned
 * into byte values along the way. Commands returns a copy of that list. PassThroughCommands
 * returns the same bytes behind a six-byte header that carries their count. AppendBitmap scales,
 * dithers and packs an image into 800 column-ordered bytes, and no bytes are removed once they are
 * appended.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MivaDex.StarIOExtension;

internal class DisplayCommandBuilder : IDisplayCommandBuilder
{
    /// <summary>
    /// The image size in dots. imageArrayLength is the number of bytes per column (40 / 8 = 5), and
    /// width * imageArrayLength = 800, which matches the image buffer in AppendBitmap.
    /// </summary>
    static readonly int width = 160;
    static readonly int height = 40;
    static readonly int imageArrayLength = height / 8;

    private List<byte> mList;

    public DisplayCommandBuilder()
    {
        this.mList = new List<byte>();
    }

    /// <summary>
    /// Each read returns a new array, so changing the result does not alter the builder.
    /// </summary>
    public byte[] Commands
    {
        get { return this.mList.ToArray(); }
    }

    public byte[] PassThroughCommands
    {
        get
        {
            List<byte> list = new List<byte>();
            int len = this.Commands.Length;
            // The low byte goes first.
            byte lowLength = (byte)(len % 0x100);
            // For example, 300 command bytes give a low value of 0x2C (300 % 256 = 44) and a high
            // value of 0x01. Above 65535 bytes the high value no longer fits, and the cast keeps
            // only its low eight bits.
            byte highLength = (byte)(len / 0x100);
            // Commands is read twice here, once for its length and once for its bytes, and the
            // header is placed in front of the copied commands.
            list.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Gs, 0x42, 0x40, lowLength, highLength });
            list.AddRange(this.Commands);

            return list.ToArray();
        }
    }

    public void Append(byte data)
    {
        this.mList.Add(data);
    }

    public void Append(byte[] buffer)
    {
        this.mList.AddRange(buffer);
    }

    public void AppendBackSpace()
    {
        this.Append(ControlCodes.Bs);
    }

    public void AppendHorizontalTab()
    {
        this.Append(ControlCodes.Ht);
    }

    public void AppendLineFeed()
    {
        this.Append(ControlCodes.Lf);
    }

    public void AppendCarriageReturn()
    {
        this.Append(ControlCodes.Cr);
    }

    /// <summary>
    /// Appends a two-byte prefix followed by 800 image bytes. The bitmap is used as it is only when
    /// it is exactly 160 by 40; otherwise a nearest-neighbour copy at that size is made and
    /// disposed once the converter has been built. The caller's bitmap is never disposed here.
    /// </summary>
    public void AppendBitmap(Bitmap bitmap, bool diffusion)
    {
        byte[] command = new byte[] { 0x1B, 0x20 };
        // Sized as width * imageArrayLength; the loops below fill every byte.
        byte[] imageArray = new byte[800];

        Bitmap convertedBitmap;

        if (bitmap.Width == width && bitmap.Height == height)
        {
            convertedBitmap = bitmap;
        }
        else
        {
            convertedBitmap = DitheredBitmap.ResizeNearest(bitmap, width, height);
        }

        DitheredBitmap converter = new DitheredBitmap(convertedBitmap, diffusion, width, false, BitmapConverterRotation.Normal);
        if (convertedBitmap != bitmap)
            convertedBitmap.Dispose();
        // Packs the image column by column. For column x, byte y holds rows y*8 to y*8+7, with the
        // top row in the most significant bit, and a bit is 1 where the pixel is not black. For
        // example, x = 2, y = 1 lands at index 2 * 5 + 1 = 11 and covers rows 8 to 15.
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < imageArrayLength; y++)
            {
                byte b = 0;
                for (int i = 0; i < 8; i++)
                {
                    // Shifting before setting the new bit means that, after eight passes, the
                    // first row read ends up in bit 7.
                    b <<= 1;
                    if (!converter.IsBlackAt(x, y * 8 + i))
                    {
                        b |= 0x01;
                    }
                }
                imageArray[x * imageArrayLength + y] = b;
            }
        }

        Append(command);
        Append(imageArray);
    }

    public void AppendInternational(DisplayInternationalType international)
    {
        byte value;

        switch (international)
        {
            case DisplayInternationalType.USA:
                value = 0x00;
                break;
            case DisplayInternationalType.France:
                value = 0x01;
                break;
            case DisplayInternationalType.Germany:
                value = 0x02;
                break;
            case DisplayInternationalType.UK:
                value = 0x03;
                break;
            case DisplayInternationalType.Denmark:
                value = 0x04;
                break;
            case DisplayInternationalType.Sweden:
                value = 0x05;
                break;
            case DisplayInternationalType.Italy:
                value = 0x06;
                break;
            case DisplayInternationalType.Spain:
                value = 0x07;
                break;
            case DisplayInternationalType.Japan:
                value = 0x08;
                break;
            case DisplayInternationalType.Norway:
                value = 0x09;
                break;
            case DisplayInternationalType.Denmark2:
                value = 0x0A;
                break;
            case DisplayInternationalType.Spain2:
                value = 0x0B;
                break;
            case DisplayInternationalType.LatinAmerica:
                value = 0x0C;
                break;
            case DisplayInternationalType.Korea:
                value = 0x0D;
                break;
            // Any value not listed, including an integer outside the enum, falls back to 0x00, the
            // same byte that USA uses.
            default:
                value = 0x00;
                break;
        }

        byte[] command = new byte[] { 0x1B, 0x52, value };
        Append(command);
    }

    public void AppendCodePage(DisplayCodePageType codePageType)
    {
        byte value;

        switch (codePageType)
        {
            case DisplayCodePageType.CP437:
                value = 0x30;
                break;
            case DisplayCodePageType.Katakana:
                value = 0x31;
                break;
            case DisplayCodePageType.CP850:
                value = 0x32;
                break;
            case DisplayCodePageType.CP860:
                value = 0x33;
                break;
            case DisplayCodePageType.CP863:
                value = 0x34;
                break;
            case DisplayCodePageType.CP865:
                value = 0x35;
                break;
            case DisplayCodePageType.CP1252:
                value = 0x36;
                break;
            case DisplayCodePageType.CP866:
                value = 0x37;
                break;
            case DisplayCodePageType.CP852:
                value = 0x38;
                break;
            case DisplayCodePageType.CP858:
                value = 0x39;
                break;
            case DisplayCodePageType.Japanese:
                value = 0x3A;
                break;
            case DisplayCodePageType.SimplifiedChinese:
                value = 0x3B;
                break;
            case DisplayCodePageType.TraditionalChinese:
                value = 0x3C;
                break;
            case DisplayCodePageType.Hangul:
                value = 0x3D;
                break;
            // Values not listed fall back to 0x30, the same byte that CP437 uses.
            default:
                value = 0x30;
                break;
        }

        byte[] command = new byte[] { 0x1B, 0x52, value };
        Append(command);
    }

    public void AppendDeleteToEndOfLine()
    {
        byte[] command = new byte[] { 0x1B, 0x5B, 0x30, 0x4B };
        Append(command);
    }

    public void AppendClearScreen()
    {
        byte[] command = new byte[] { 0x1B, 0x5B, 0x32, 0x4A };
        Append(command);
    }

    public void AppendHomePosition()
    {
        byte[] command = new byte[] { 0x1B, 0x5B, 0x48, 0x27 };
        Append(command);
    }

    public void AppendTurnOn(bool on)
    {
        byte value;

        if (on)
        {
            value = 0x01;
        }
        else
        {
            value = 0x00;
        }

        // The flag is sent as a raw byte, 0x01 or 0x00, not as an ASCII digit.
        byte[] command = new byte[] { 0x1B, 0x5B, value, 0x50 };
        Append(command);
    }

    public void AppendSpecifiedPosition(int x, int y)
    {
        // Out-of-range values are replaced, not clamped: an x outside 1 to 20 or a y outside 1 to
        // 2 becomes 1. The row goes before the column, both as raw bytes; for example, x = 25, y =
        // 2 sends 1B 5B 02 3B 01 48.
        if (1 > x || x > 20)
            x = 1;
        if (1 > y || y > 2)
            y = 1;
        byte[] command = new byte[] { 0x1B, 0x5B, (byte)y, 0x3B, (byte)x, 0x48 };
        Append(command);
    }

    public void AppendCursorMode(DisplayCursorMode cursorMode)
    {
        byte value;

        switch (cursorMode)
        {
            case DisplayCursorMode.Off:
                value = 0x00;
                break;
            case DisplayCursorMode.Blink:
                value = 0x01;
                break;
            case DisplayCursorMode.On:
                value = 0x02;
                break;
            // Modes not listed fall back to the Off byte, 0x00.
            default:
                value = 0x00;
                break;
        }

        byte[] command = new byte[] { 0x1B, 0x5C, 0x3F, 0x4C, 0x43, value };
        Append(command);
    }

    public void AppendContrastMode(DisplayContrastMode contrastMode)
    {
        byte value;

        switch (contrastMode)
        {
            case DisplayContrastMode.Minus3:
                value = 0x00;
                break;
            case DisplayContrastMode.Minus2:
                value = 0x01;
                break;
            case DisplayContrastMode.Minus1:
                value = 0x02;
                break;
            case DisplayContrastMode.Standard:
                value = 0x03;
                break;
            case DisplayContrastMode.Plus1:
                value = 0x04;
                break;
            case DisplayContrastMode.Plus2:
                value = 0x05;
                break;
            case DisplayContrastMode.Plus3:
                value = 0x06;
                break;
            // Modes not listed fall back to the Standard byte, 0x03.
            default:
                value = 0x03;
                break;
        }

        byte[] command = new byte[] { 0x1B, 0x5C, 0x3F, 0x4C, 0x44, value, 0x03 };
        Append(command);
    }

    /// <summary>
    /// ascii and cgtable are cast to byte, so only their low eight bits are sent.
    /// </summary>
    public void AppendUserDefinedCharacter(int ascii, int cgtable, byte[] graphicImage)
    {
        // ESC \ ? L W 1 ; a ; c ; graphic_image
        byte[] command = new byte[] { 0x1B, 0x5C, 0x3F, 0x4C, 0x57, 0x01, 0x3B, (byte)ascii, 0x3B, (byte)cgtable, 0x3B };
        Append(command);

        // The glyph is always 16 bytes. A longer image is cut to its first 16 bytes, a shorter one
        // is padded with zeros, and a null image sends 16 zero bytes.
        byte[] buffer = new byte[16];

        if (graphicImage != null)
        {
            if (buffer.Length <= graphicImage.Length)
            {
                Array.Copy(graphicImage, 0, buffer, 0, buffer.Length);
            }
            else
            {
                Array.Copy(graphicImage, 0, buffer, 0, graphicImage.Length);
            }
        }

        Append(buffer);
    }

    /// <summary>
    /// Unlike the single-byte version, cgtable is sent as two bytes, high then low: 0x1234 sends
    /// 0x12, 0x34, and values above 0xFFFF lose their top bits in the first cast. code is still cut
    /// to one byte.
    /// </summary>
    public void AppendUserDefinedDbcsCharacter(int code, int cgtable, byte[] graphicImage)
    {
        // ESC \ ? L W 2 ; a ; c ; graphic_image
        byte[] command = new byte[] { 0x1B, 0x5C, 0x3F, 0x4C, 0x57, 0x02, 0x3B, (byte)code, 0x3B, (byte)(cgtable / 0x100), (byte)(cgtable % 0x100), 0x3B };
        Append(command);

        // Uses the same copy, truncate and pad rule as AppendUserDefinedCharacter, but with a
        // 32-byte glyph.
        byte[] buffer = new byte[32];

        if (graphicImage != null)
        {
            if (buffer.Length <= graphicImage.Length)
            {
                Array.Copy(graphicImage, 0, buffer, 0, buffer.Length);
            }
            else
            {
                Array.Copy(graphicImage, 0, buffer, 0, graphicImage.Length);
            }
        }

        Append(buffer);
    }
}
