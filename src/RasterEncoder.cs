/*
 * Converts a DitheredBitmap into printer command bytes and appends them to a List<byte> supplied
 * by the caller. The public encoders differ in format: 8-row raster blocks (ESC GS S or GS v 0),
 * 24-row ESC k bit images, column bands (ESC X, ESC *, ESC K), one 'b' command per row, and a
 * page-mode form. Each encoder walks the image from the top in blocks and fills a new buffer while
 * tracking the rightmost used byte or column. It may shrink the block by trimming, row packing or
 * run-length coding before appending it. All encoders but the page-mode one send no data for blank
 * rows; they count them in skippedLines and flush that count as feed commands before the next
 * printed block and once more at the end. The shared write offset, named length, is passed by ref
 * through the fill and compress helpers and must equal the number of valid bytes, since only that
 * many are appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaDex.StarIOExtension;

/// <summary>
/// Has no fields, so the command list passed in is the only thing any method changes and calls may
/// come in any order.
/// </summary>
internal class RasterEncoder
{
    /// <summary>
    /// Shared loop for the ESC GS S encoders. Each pass builds one block of up to 8 rows, stops the
    /// block early at the first blank row, optionally narrows it to the widest used byte, and
    /// optionally run-length codes it before appending.
    /// </summary>
    private static void EncodeStarRaster(List<byte> commandBuffer, DitheredBitmap bitmap, int positionX, bool hasAbsolutePosition, bool compressionFlag, bool runLengthFlag)
    {
        // The position is sent later as two bytes, low then high, so it is held to 0..1024 here.
        positionX = Clamp(positionX, 0, 1024);
        int width = GetClampedWidth(bitmap, 1024);

        int height = GetHeight(bitmap);
        int skippedLines = 0;
        for (int row = 0; row < height; ++row)
        {
            // A new zeroed buffer for each block, so unused row space and bytes past length never
            // carry data from an earlier block.
            byte[] buffer = CreateStarRasterBuffer(width);
            // Writing starts right after the 9-byte header built by CreateStarRasterBuffer.
            int length = 9;
            int lines = 8;

            int remaining = height - row;
            if (remaining < 8)
            {
                lines = remaining;
            }

            bool skipBlankLine = false;

            // Returns the highest nonzero byte index within a row over all rows filled, or -1 when
            // the first row is blank; lines is cut to the count of rows before the first blank
            // row.
            int lastByte = FillStarRows(ref buffer, ref length, ref lines, ref skipBlankLine, width, row, bitmap);
            if (lastByte != -1)
            {
                if (compressionFlag)
                {
                    CompressStarRows(ref buffer, ref length, width, lastByte, lines);
                }
                // Must run before the run-length step, which copies header bytes 4..7, line count
                // included, into its own header.
                SetLineCount(ref buffer, lines);
                if (runLengthFlag)
                {
                    CompressStarRunLength(ref buffer, ref length, width, lines);
                }
                // Pending blank rows are fed before the position and data, so the gap lands above
                // this block.
                FlushFeedLines(commandBuffer, ref skippedLines);
                AddStarPosition(commandBuffer, positionX, hasAbsolutePosition);
                AppendBuffer(commandBuffer, buffer, length);
                row += (lines - 1);
                // Taken only when the fill helper sets skipBlankLine to true; the extra ++row then
                // steps past that row and counts it as a feed.
                if (skipBlankLine)
                {
                    ++skippedLines;
                    ++row;
                }
            }
            else
            {
                // Only one row is counted; the next pass tries the following row as a block start.
                ++skippedLines;
            }
        }
        // Feeds any blank rows at the bottom of the image.
        FlushFeedLines(commandBuffer, ref skippedLines);
    }


    public static void EncodeBitmapStandard(List<byte> commandBuffer, DitheredBitmap bitmap, int positionX, bool hasAbsolutePosition, bool compressionFlag)
    {
        EncodeStarRaster(commandBuffer, bitmap, positionX, hasAbsolutePosition, compressionFlag, false);
    }

    public static void EncodeBitmapPacked(List<byte> commandBuffer, DitheredBitmap bitmap, int positionX, bool hasAbsolutePosition, bool compressionFlag)
    {
        EncodeStarRaster(commandBuffer, bitmap, positionX, hasAbsolutePosition, compressionFlag, true);
    }

    /// <summary>
    /// Sends blocks of 24 rows with ESC k. Blocks shorter than 24 rows are padded with zero rows so
    /// the command always carries 24 rows, and the paper is then advanced by the real row count.
    /// </summary>
    public static void EncodeBitmapColumns24(List<byte> commandBuffer, DitheredBitmap bitmap, int positionX, bool hasAbsolutePosition, bool compressionFlag)
    {
        positionX = Clamp(positionX, 0, 1024);
        int width = GetClampedWidth(bitmap, 1024);
        int height = GetHeight(bitmap);
        int skippedLines = 0;
        for (int row = 0; row < height; ++row)
        {
            byte[] buffer = CreateBitImageBuffer24(width);
            // Writing starts after the 4-byte header ESC k nL nH.
            int length = 4;
            int lines = 24;
            int remaining = height - row;
            if (remaining < 24)
            {
                lines = remaining;
            }
            // Only a blank first row rejects the block; blank rows after it are still filled in.
            int lastByte = FillRows24(ref buffer, ref length, lines, width, row, bitmap);
            if (lastByte != -1)
            {
                for (int line = lines; line < 24; ++line)
                {
                    length += (GetClampedWidth(bitmap, 1024) + 7) / 8;
                }
                if (compressionFlag)
                {
                    // Packs all 24 rows, padding included, because the helper always passes a line
                    // count of 24.
                    CompressBitImageRows24(ref buffer, ref length, width, lastByte, lines);
                }
                FlushFeedLines(commandBuffer, ref skippedLines);
                AddStarPosition(commandBuffer, positionX, hasAbsolutePosition);
                AppendBuffer(commandBuffer, buffer, length);
                // Feeds by lines, not 24, so a short final block advances only by the rows it
                // holds.
                AddFeedLines(commandBuffer, lines);
                row += (lines - 1);
            }
            else
            {
                ++skippedLines;
            }
        }
        FlushFeedLines(commandBuffer, ref skippedLines);
    }

    /// <summary>
    /// Sends 24-row bands with ESC X, three bytes per column. The band's first row alone decides
    /// whether the band is sent or that row is skipped.
    /// </summary>
    public static void EncodeBitmapRows24(List<byte> commandBuffer, DitheredBitmap bitmap, int positionX, bool hasAbsolutePosition, bool compressionFlag)
    {
        positionX = Clamp(positionX, 0, 1024);
        // Unlike the other encoders, the width is held at 0 or above too, and the height is read
        // straight from the bitmap.
        int width = Clamp(bitmap.Width, 0, 1024);
        int height = bitmap.Height;
        int skippedLines = 0;
        int row = 0;
        while (row < height)
        {
            byte[] buffer = CreateEscXBuffer(width);
            int length = 4;
            int lines = 24;
            int remaining = height - row;
            if (remaining < 24)
            {
                lines = remaining;
            }
            // Only row itself is searched; if it is blank, the band start moves down one row even
            // when lower rows of the band hold black pixels.
            int lastColumn = FindLastBlackX(bitmap, row, width);
            if (lastColumn != -1)
            {
                // lastColumn arrives set from the first row and is only ever raised, so it ends as
                // the rightmost black column in the band.
                FillColumnsEscX(ref buffer, ref length, ref lastColumn, lines, width, row, bitmap);
                if (compressionFlag)
                {
                    TrimEscXColumns(ref buffer, ref length, width, lastColumn);
                }
                FlushFeedLines(commandBuffer, ref skippedLines);
                AddStarPosition(commandBuffer, positionX, hasAbsolutePosition);
                AppendBuffer(commandBuffer, buffer, length);
                AddFeedLines(commandBuffer, lines);
                // With the row++ below, the next band starts right after the lines rows just sent.
                row += (lines - 1);
            }
            else
            {
                ++skippedLines;
            }
            row++;
        }
        FlushFeedLines(commandBuffer, ref skippedLines);
    }

    /// <summary>
    /// Scans right to left and stops at the first black pixel. Returns -1 for a blank row or when
    /// width is 0.
    /// </summary>
    private static int FindLastBlackX(DitheredBitmap bitmap, int row, int width)
    {
        int lastColumn = -1;
        for (int column = width - 1; column >= 0; --column)
        {
            if (bitmap.IsBlackAt(column, row))
            {
                lastColumn = column;
                break;
            }
        }
        return lastColumn;
    }

    /// <summary>
    /// Sends each row as its own 'b' command with no blocking. The horizontal position becomes
    /// leading zero bits inside the row data rather than a separate position command, which is why
    /// there is no hasAbsolutePosition here.
    /// </summary>
    public static void EncodeBitmapRaw(List<byte> commandBuffer, DitheredBitmap bitmap, int positionX, bool compressionFlag)
    {
        positionX = Clamp(positionX, 0, 1024);
        // Keeps position plus width within 1024; for width 1000 at position 100, the width becomes
        // 924.
        int width = GetWidthFromOffset(bitmap, 1024, positionX);
        int height = GetHeight(bitmap);
        int skippedLines = 0;
        for (int row = 0; row < height; ++row)
        {
            // Sized for positionX + width bits, so the byte count in the header includes the
            // padding.
            byte[] buffer = CreateRawLineBuffer(positionX, width);
            int length = 3;
            // Adds one zero byte for each started 8 bits of position, e.g. 2 bytes for position
            // 12.
            AddPadding(ref buffer, ref length, positionX);
            // Returns an index into the whole buffer, header included, or -1 when the row has no
            // black pixel.
            int lastByte = FillRawLine(ref buffer, ref length, width, positionX, row, bitmap);
            if (lastByte != -1)
            {
                if (compressionFlag)
                {
                    TrimRawLine(ref buffer, ref length, lastByte);
                }
                // Blank rows are fed with the raw ESC * r Y form, not ESC I.
                FlushRawFeed(commandBuffer, ref skippedLines);
                AppendBuffer(commandBuffer, buffer, length);
            }
            else
            {
                ++skippedLines;
            }
        }
        FlushRawFeed(commandBuffer, ref skippedLines);
    }

    /// <summary>
    /// Same block flow as the ESC GS S path but with a GS v 0 header, ESC J feeds, ESC $
    /// positioning and no run-length step.
    /// </summary>
    public static void EncodeBitmapVariant8(List<byte> commandBuffer, DitheredBitmap bitmap, int positionX, bool hasAbsolutePosition, bool compressionFlag)
    {
        positionX = Clamp(positionX, 0, 1024);
        int width = GetClampedWidth(bitmap, 1024);
        int height = GetHeight(bitmap);
        int skippedLines = 0;
        for (int row = 0; row < height; ++row)
        {
            byte[] buffer = CreateGsRasterBuffer(width);
            // Writing starts after the 8-byte GS v 0 header.
            int length = 8;
            int lines = 8;
            int remaining = height - row;
            if (remaining < 8)
            {
                lines = remaining;
            }
            bool skipBlankLine = false;
            int lastByte = FillGsRasterRows(ref buffer, ref length, ref lines, ref skipBlankLine, width, row, bitmap);
            if (lastByte != -1)
            {
                if (compressionFlag)
                {
                    CompressGsRasterRows(ref buffer, ref length, width, lastByte, lines);
                }
                // Bytes 6 and 7 are the height fields of the GS v 0 header.
                SetLineCount(ref buffer, lines);
                FlushRasterFeed(commandBuffer, ref skippedLines);
                AddAbsolutePosition(commandBuffer, positionX, hasAbsolutePosition);
                AppendBuffer(commandBuffer, buffer, length);
                row += (lines - 1);
                if (skipBlankLine)
                {
                    ++skippedLines;
                    ++row;
                }
            }
            else
            {
                ++skippedLines;
            }
        }
        FlushRasterFeed(commandBuffer, ref skippedLines);
    }


    /// <summary>
    /// Sends fixed 24-row bands with ESC * mode 33. Unlike the other 24-row encoders, band starts
    /// never move: every band begins at a multiple of 24.
    /// </summary>
    public static void EncodeBitmapBands24(List<byte> commandBuffer, DitheredBitmap bitmap, int positionX, bool hasAbsolutePosition, bool compressionFlag)
    {
        positionX = Clamp(positionX, 0, 1024);
        int width = GetClampedWidth(bitmap, 1024);
        int height = GetHeight(bitmap);
        int skippedLines = 0;
        for (int row = 0; row < height; row += 24)
        {
            byte[] buffer = CreateEscStarBuffer(width);
            int length = 5;
            int lines = 24;

            int remaining = height - row;
            if (remaining < 24)
            {
                lines = remaining;
            }

            // Writes three bytes per column, top row in the high bit of the first byte, and
            // returns the rightmost column holding black.
            int lastColumn = FillColumns24(ref buffer, ref length, lines, width, row, bitmap);
            if (lastColumn != -1)
            {
                if (compressionFlag)
                {
                    TrimEscStarColumns(ref buffer, ref length, width, lastColumn);
                }
                FlushBandFeed(commandBuffer, ref skippedLines);
                AddAbsolutePosition(commandBuffer, positionX, hasAbsolutePosition);
                AppendBuffer(commandBuffer, buffer, length);
                // Advances by the band's real height, which is below 24 only for the last band.
                AddBandFeed(commandBuffer, lines);
            }
            else
            {
                // Always adds a full 24, even for a short final band.
                skippedLines += 24;
            }
        }
        FlushBandFeed(commandBuffer, ref skippedLines);
    }


    /// <summary>
    /// Wraps the image in a page area, unless omitPageMode is set, and sends every 24-row band,
    /// blank ones included. Each band picks run-length or raw form by size.
    /// </summary>
    public static void EncodeBitmapWithHeader(
        List<byte> commandBuffer
        , DitheredBitmap bitmap
        , int positionX
        , bool hasAbsolutePosition
        , bool compressionFlag
        , bool omitPageMode
        )
    {
        positionX = Clamp(positionX, 0, 1024);
        // Rounded up to a multiple of 8 so each row fills whole bytes; 100 becomes 104, and 1024
        // stays 1024.
        int width = GetAlignedWidth(bitmap, 1024, true);
        int height = GetHeight(bitmap);
        // Opening the page area moves positionX into the area origin and sets it to 0, so the
        // per-band position command below is sent only when hasAbsolutePosition is set.
        BeginPageMode(commandBuffer, width, height, ref positionX, omitPageMode);
        for (int row = 0; row < height; row += 24)
        {
            byte[] buffer = CreatePageBuffer(width);
            // No header sits in this buffer; CompressPageBlock puts one in front of the data.
            int length = 0;
            int lines = 24;
            int remaining = height - row;
            if (remaining < 24)
            {
                lines = remaining;
            }
            // Fills every row of the band without any blank-row check; length ends at lines *
            // width / 8.
            FillPageRows(
                ref buffer
                , ref length
                , lines
                , width
                , row
                , bitmap
                );
            CompressPageBlock(
                ref buffer
                , ref length
                , width
                , lines
                );
            AddAbsolutePosition(commandBuffer, positionX, hasAbsolutePosition);
            AppendBuffer(commandBuffer, buffer, length);
            // ESC X '2' with the band height follows each band.
            AddPageBand(commandBuffer, lines);
        }
        // Sends FF only when BeginPageMode opened page mode.
        EndPageMode(commandBuffer, omitPageMode);
    }

    /// <summary>
    /// Sends 8-row bands with ESC K, one byte per column. Position and width stay at 255 or below
    /// because the command's high count byte is fixed at 0.
    /// </summary>
    public static void EncodeBitmapLines8(List<byte> commandBuffer, DitheredBitmap bitmap, int positionX, bool hasAbsolutePosition, bool compressionFlag)
    {
        positionX = Clamp(positionX, 0, 255);
        int width = GetClampedWidth(bitmap, 255);
        int height = GetHeight(bitmap);
        int skippedLines = 0;
        for (int row = 0; row < height; row += 8)
        {
            byte[] buffer = CreateBitImageBuffer8(width);
            int length = 4;
            int lines = 8;
            int remaining = height - row;
            if (remaining < 8)
            {
                lines = remaining;
            }
            int lastColumn = FillColumns8(ref buffer, ref length, lines, width, row, bitmap);
            if (lastColumn != -1)
            {
                if (compressionFlag)
                {
                    TrimBitImageColumns8(ref buffer, ref length, width, lastColumn);
                }
                FlushDotFeed(commandBuffer, ref skippedLines);
                AddStarPosition(commandBuffer, positionX, hasAbsolutePosition);
                AppendBuffer(commandBuffer, buffer, length);
                AddDotFeed(commandBuffer, lines);
            }
            else
            {
                // Always adds 8, even for a short final band.
                skippedLines += 8;
            }
        }
        FlushDotFeed(commandBuffer, ref skippedLines);
    }

    private static int GetHeight(DitheredBitmap bitmap)
    {
        return bitmap.Height;
    }

    /// <summary>
    /// Caps the width from above only; the value is otherwise passed through unchanged.
    /// </summary>
    private static int GetClampedWidth(DitheredBitmap bitmap, int maxWidth)
    {
        int width = bitmap.Width;
        if (width > maxWidth)
        {
            width = maxWidth;
        }
        return width;
    }

    /// <summary>
    /// Shortens the width so offset + width does not pass maxWidth.
    /// </summary>
    private static int GetWidthFromOffset(DitheredBitmap bitmap, int maxWidth, int offset)
    {
        int width = GetClampedWidth(bitmap, maxWidth);
        if (offset + width > maxWidth)
        {
            width = maxWidth - offset;
        }
        return width;
    }

    /// <summary>
    /// Rounds up to a whole number of bytes in bits, e.g. 13 becomes 16.
    /// </summary>
    private static int GetAlignedWidth(DitheredBitmap bitmap, int maxWidth, bool align)
    {
        int width = GetClampedWidth(bitmap, maxWidth);
        if (align)
        {
            width = (width + 7) / 8 * 8;
        }
        return width;
    }

    /// <summary>
    /// The lower bound is applied first, so if min exceeds max the result is max.
    /// </summary>
    private static int Clamp(int value, int min, int max)
    {
        if (value < min)
        {
            value = min;
        }
        if (value > max)
        {
            value = max;
        }
        return value;
    }

    /// <summary>
    /// Header plus room for 8 rows of (width + 7) / 8 bytes; width 100 gives 13 bytes per row and 9
    /// + 104 = 113 bytes.
    /// </summary>
    private static byte[] CreateStarRasterBuffer(int width)
    {
        byte[] buffer = new byte[9 + ((width + 7) / 8) * 8];

        buffer[0] = ControlCodes.Esc;
        buffer[1] = ControlCodes.Gs;
        buffer[2] = 83; // 'S'

        buffer[3] = 1;

        // bytes per line
        buffer[4] = (byte)(((width + 7) / 8) % 256);
        buffer[5] = (byte)(((width + 7) / 8) / 256);

        // height
        buffer[6] = 8;
        buffer[7] = 0;
        buffer[8] = 0;

        return buffer;
    }

    /// <summary>
    /// Header ESC k nL nH, where n is bytes per row, plus room for 24 rows.
    /// </summary>
    private static byte[] CreateBitImageBuffer24(int width)
    {
        byte[] buffer = new byte[4 + ((width + 7) / 8 * 24)];

        buffer[0] = ControlCodes.Esc;
        buffer[1] = 107; // 'k'

        buffer[2] = (byte)(((width + 7) / 8) % 256);
        buffer[3] = (byte)(((width + 7) / 8) / 256);

        return buffer;
    }

    /// <summary>
    /// For offset 12 and width 20 the line spans 32 bits, so the count is 4 and the buffer holds 7
    /// bytes.
    /// </summary>
    private static byte[] CreateRawLineBuffer(int offset, int width)
    {
        byte[] buffer = new byte[3 + ((offset + width + 7) / 8)];

        buffer[0] = 98; // 'b'

        buffer[1] = (byte)(((offset + width + 7) / 8) % 256);
        buffer[2] = (byte)(((offset + width + 7) / 8) / 256);

        return buffer;
    }

    /// <summary>
    /// GS v 0 with mode byte 0, bytes per row at 4 and 5, and the height at 6 and 7.
    /// </summary>
    private static byte[] CreateGsRasterBuffer(int width)
    {
        byte[] buffer = new byte[8 + (((width + 7) / 8) * 8)];
        buffer[0] = ControlCodes.Gs;
        buffer[1] = 118;  // 'v'
        buffer[2] = 48;  // '0'
        buffer[3] = 0;

        // bytes per line
        buffer[4] = (byte)(((width + 7) / 8) % 256);
        buffer[5] = (byte)(((width + 7) / 8) / 256);

        // height
        buffer[6] = 8;
        buffer[7] = 0;

        return buffer;
    }

    /// <summary>
    /// Here the count is in columns, not bytes, with three data bytes for each column.
    /// </summary>
    private static byte[] CreateEscStarBuffer(int width)
    {
        byte[] buffer = new byte[5 + (width * 3)];
        buffer[0] = ControlCodes.Esc;
        buffer[1] = 42; // '*'
        buffer[2] = 33; // '!'
        buffer[3] = (byte)(width % 256);
        buffer[4] = (byte)(width / 256);
        return buffer;
    }

    /// <summary>
    /// No header; the caller passes a width that is already a multiple of 8.
    /// </summary>
    private static byte[] CreatePageBuffer(int width)
    {
        return new byte[(width / 8 * 24)];
    }

    private static byte[] CreateBitImageBuffer8(int width)
    {
        byte[] buffer = new byte[4 + (width)];
        buffer[0] = ControlCodes.Esc;
        buffer[1] = 75; // 'K'
        buffer[2] = (byte)(width % 256);
        // The high count byte stays 0, so the column count must fit in one byte.
        buffer[3] = 0;
        return buffer;
    }

    /// <summary>
    /// ESC X with a column count and three bytes of room for each column.
    /// </summary>
    private static byte[] CreateEscXBuffer(int width)
    {
        byte[] buffer = new byte[4 + (width * 3)];
        buffer[0] = ControlCodes.Esc;
        buffer[1] = 88; // 'X'
        buffer[2] = (byte)(width % 256);
        buffer[3] = (byte)(width / 256);
        return buffer;
    }

    /// <summary>
    /// Fills rows until the block is full or a blank row is met. On a blank row, lines becomes that
    /// row's index, so rows already filled stay in the block.
    /// </summary>
    private static int FillRowsUntilBlank(ref byte[] buffer, ref int length, ref int lines, ref bool skipBlankLine, int width, int row, DitheredBitmap bitmap)
    {
        bool printable = false;
        int lastByte = -1;
        for (int line = 0; line < lines; ++line)
        {
            printable = FillRow(ref buffer, ref length, ref lastByte, width, row + line, bitmap);
            if (!printable)
            {
                // When row 0 is blank, lines becomes 0. The caller then sees -1 only if no earlier
                // row set lastByte. The blank row's bytes are taken back out of the block; the
                // caller feeds that row as a skipped line.
                lines = line;
                // Moving the write offset back one row width drops the blank row's bytes from the
                // block.
                length -= (width + 7) / 8;
                skipBlankLine = printable;
                break;
            }
        }
        return lastByte;
    }

    /// <summary>
    /// Writes exactly (width + 7) / 8 bytes at offset and moves offset past them. lastByte is a
    /// byte index within the row, kept as the maximum over every row filled with the same variable.
    /// </summary>
    private static bool FillRow(ref byte[] buffer, ref int offset, ref int lastByte, int width, int row, DitheredBitmap bitmap)
    {
        // returns whether the row holds any black pixel.

        bool printable = false;

        for (int column = 0; column < width; column += 8)
        {
            byte value = GetRowByte(row, column, bitmap);
            if (value != 0)
            {
                int byteIndex = column / 8;
                if (lastByte < byteIndex)
                {
                    lastByte = byteIndex;
                }
                printable = true;
            }

            buffer[offset++] = value;
        }

        return printable;
    }

    // Creates a run of 8 horizontal bits.
    private static byte GetRowByte(int row, int column, DitheredBitmap bitmap)
    {
        return GetRowBits(8, row, column, bitmap);
    }

    /// <summary>
    /// Packs bitLength horizontal pixels with the first pixel in the highest used bit, so short
    /// runs end up right-aligned; pixels black, white, black with bitLength 3 give 5.
    /// </summary>
    private static byte GetRowBits(
        int bitLength
        , int row
        , int column
        , DitheredBitmap bitmap
        )
    {
        byte bits = 0;
        int i = 0;
        while (true)
        {
            if (i >= bitLength)
            {
                break;
            }
            bits <<= 1;
            if (bitmap.IsBlackAt(column + i, row))
            {
                bits |= 1;
            }
            ++i;
        }
        return bits;
    }

    /// <summary>
    /// Writes one byte per column, top row first, shifted so short bands are aligned to the high
    /// bit; for 5 rows that are black, white, white, white, black, 17 is shifted left by 3 to 136.
    /// </summary>
    private static bool FillColumns(ref byte[] buffer, ref int offset, ref int lastColumn, int bitLength, int width, int row, DitheredBitmap bitmap)
    {
        bool printable = false;
        for (int column = 0; column < width; ++column)
        {
            byte value = GetColumnBits(bitLength, row, column, bitmap);
            if (bitLength < 8)
            {
                int shift = 8 - bitLength;
                value <<= shift;
            }
            if (value != 0)
            {
                if (lastColumn < column)
                {
                    lastColumn = column;
                }
                printable = true;
            }
            buffer[offset++] = value;
        }
        return printable;
    }

    /// <summary>
    /// Packs bitLength vertical pixels with the top row in the highest used bit.
    /// </summary>
    private static byte GetColumnBits(
        int bitLength
        , int row
        , int column
        , DitheredBitmap bitmap
        )
    {
        byte bits = 0;
        int i = 0;
        while (true)
        {
            if (i >= bitLength)
            {
                break;
            }
            bits <<= 1;
            if (bitmap.IsBlackAt(column, row + i))
            {
                bits |= 1;
            }
            ++i;
        }

        return bits;
    }

    /// <summary>
    /// Works upward from the bottom row, shifting right and putting each new bit in bit 23, so row
    /// 0 ends in bit 23 and short bands stay aligned to the top; two black rows give 0xC00000.
    /// </summary>
    private static long GetColumnBits24(
        int bitLength
        , int row
        , int column
        , DitheredBitmap bitmap
        )
    {
        long bits = 0L;
        int i = bitLength;
        while (true)
        {
            if (i <= 0)
            {
                break;
            }
            --i;
            bits >>= 1;
            if (bitmap.IsBlackAt(column, row + i))
            {
                bits |= 8388608L;
            }
        }
        return bits;
    }

    // Wrappers

    private static int FillStarRows(
        ref byte[] buffer
        // The write offset in the buffer.
        , ref int length
        // The number of lines to print; reduced when a blank line is met.
        , ref int lines
        , ref bool skipBlankLine
        , int width
        , int row
        , DitheredBitmap bitmap
        )
    {
        return FillRowsUntilBlank(ref buffer, ref length, ref lines, ref skipBlankLine, width, row, bitmap);
    }

    /// <summary>
    /// Fills all lines rows and returns the widest used byte index, or -1 when the first row is
    /// blank.
    /// </summary>
    private static int FillRows24(
        ref byte[] buffer
        , ref int length
        , int lines
        , int width
        , int row
        , DitheredBitmap bitmap
        )
    {
        int lastByte = -1;
        for (int line = 0; line < lines; ++line)
        {
            bool printable = FillRow(ref buffer, ref length, ref lastByte, width, row + line, bitmap);
            // Only the first row can end the fill; a blank row further down is still written.
            if (line == 0 && !printable)
            {
                break;
            }
        }
        return lastByte;
    }

    /// <summary>
    /// Writes three bytes per column with the top row in the high bit, keeping a 3-byte stride even
    /// when fewer bytes are needed, and raises lastColumn for any column with black.
    /// </summary>
    private static void FillColumnsEscX(
        ref byte[] buffer
        , ref int length
        , ref int lastColumn
        , int lines
        , int width
        , int row
        , DitheredBitmap bitmap
        )
    {
        for (int column = 0; column < width; ++column)
        {
            // Number of bytes actually holding rows for this column; 24 lines need 3, 10 lines
            // need 2.
            int byteCount = (lines + 7) / 8;
            for (int byteIndex = 0; byteIndex < byteCount; ++byteIndex)
            {
                byte value = 0;
                int bitCount = 8;
                if (byteIndex == byteCount - 1)
                {
                    // For 20 lines the last byte holds 20 - 16 = 4 rows.
                    bitCount = (lines / 8 == 0) ? 8 : (lines - ((byteCount - 1) * 8));
                }
                for (int bit = 0; bit < bitCount; ++bit)
                {
                    value <<= 1;
                    if (bitmap.IsBlackAt(column, row + (byteIndex * 8) + bit))
                    {
                        value |= 1;
                    }
                }
                // Aligns a partly filled byte to the high bit.
                value <<= 8 - bitCount;
                if (value != 0 && lastColumn < column)
                {
                    lastColumn = column;
                }
                buffer[length++] = value;
            }
            // Skips the unused bytes so the next column starts 3 bytes later; with 10 lines, 1
            // zero byte is skipped.
            length += (3 - byteCount);
        }
    }

    /// <summary>
    /// Writes the row's pixels after the padding and returns the buffer index of the last nonzero
    /// byte, or -1 when the row has no black pixel.
    /// </summary>
    private static int FillRawLine(
        ref byte[] buffer
        , ref int length
        , int width
        , int offset
        , int row
        , DitheredBitmap bitmap
        )
    {
        int lastByte = -1;
        int firstBits = 0;
        int remainder = offset % 8;
        if (remainder != 0)
        {
            firstBits = 8 - remainder;
            // When the offset is not a multiple of 8, the last padding byte also holds the first
            // pixels. For offset 12, the write moves back to that byte and puts pixels 0..3 in its
            // low 4 bits, which are bits 12..15 of the line.
            length--;
            byte first = GetRowBits(firstBits, row, 0, bitmap);
            if (first != 0)
            {
                lastByte = length;
            }
            buffer[length++] = first;
        }
        // The remaining pixels are written in whole bytes, starting after the pixels already
        // placed in the shared byte.
        for (int column = firstBits; column < width; column += 8)
        {
            byte value = GetRowByte(row, column, bitmap);
            if (value != 0)
            {
                lastByte = length;
            }
            buffer[length++] = value;
        }
        return lastByte;
    }

    private static int FillGsRasterRows(
        ref byte[] buffer
        , ref int length
        , ref int lines
        , ref bool skipBlankLine
        , int width
        , int row
        , DitheredBitmap bitmap
        )
    {
        return FillRowsUntilBlank(ref buffer, ref length, ref lines, ref skipBlankLine, width, row, bitmap);
    }

    /// <summary>
    /// Because columns are scanned left to right, overwriting lastColumn on each nonblank column
    /// leaves the rightmost one.
    /// </summary>
    private static int FillColumns24(
        ref byte[] buffer
        , ref int length
        , int lines
        , int width
        , int row
        , DitheredBitmap bitmap
        )
    {
        int lastColumn = -1;
        for (int column = 0; column < width; ++column)
        {
            long value = GetColumnBits24(lines, row, column, bitmap);
            if (value != 0L)
            {
                lastColumn = column;
            }
            // Sends the 24-bit value high byte first, so row 0 is the high bit of the first byte.
            buffer[length++] = (byte)(value >> 16);
            buffer[length++] = (byte)(value >> 8);
            buffer[length++] = (byte)value;
        }
        return lastColumn;
    }

    /// <summary>
    /// Fills every row, blank or not; the caller ignores the returned byte index.
    /// </summary>
    private static int FillPageRows(ref byte[] buffer, ref int length, int lines, int width, int row, DitheredBitmap bitmap)
    {
        int lastByte = -1;
        for (int line = 0; line < lines; ++line)
        {
            FillRow(ref buffer, ref length, ref lastByte, width, row + line, bitmap);
        }
        return lastByte;
    }

    private static int FillColumns8(ref byte[] buffer, ref int length, int lines, int width, int row, DitheredBitmap bitmap)
    {
        int lastColumn = -1;
        FillColumns(ref buffer, ref length, ref lastColumn, lines, width, row, bitmap);
        return lastColumn;
    }

    /// <summary>
    /// Bytes 4 and 5 of the ESC GS S header hold the bytes-per-row count that CompressRows
    /// rewrites.
    /// </summary>
    private static void CompressStarRows(
        ref byte[] buffer // the graphic body
        , ref int length // total length of the message
        , int width // the total width of the image
        , int lastByte // last used byte of a line
        , int lines // number of lines
        )
    {
        int headerSize = 9;
        CompressRows(
            ref buffer
            , ref length
            , width
            , 4
            , 5
            , lastByte
            , headerSize
            , lines
            );
    }

    /// <summary>
    /// Re-codes the block body after the 9-byte header with the StarPRNTL run-length scheme and
    /// replaces the whole block with a 13-byte ESC GS X header plus the coded body.
    /// </summary>
    private static void CompressStarRunLength(ref byte[] buffer, ref int length, int width, int lines)
    {
        bool compressed = true;

        // minus 9 because of the header size
        int bodyLength = length - 9;

        byte[] body = new byte[bodyLength];
        Array.Copy(buffer, 9, body, 0, bodyLength);

        // Run-length compression
        List<byte> encoded = EncodeRunLength(body, bodyLength - 1, Emulation.StarPRNTL);
        // The uncompressed block is kept when the coded body is longer than length - 1.
        if (encoded.Count > length - 1)
        {
            compressed = false;
        }
        if (compressed)
        {
            // Ready to build the header of the message.

            byte[] header = new byte[13];
            header[0] = ControlCodes.Esc;
            header[1] = ControlCodes.Gs;
            header[2] = 88;// 'X'
            header[3] = 1;

            // Copies bytes 4..7, the bytes-per-row and line-count fields, so SetLineCount must
            // already have run.
            Array.Copy(buffer, 4, header, 4, 4);
            // Bytes 8 and 9 give the size of the coded body, low then high.
            header[8] = (byte)(encoded.Count % 256);
            header[9] = (byte)(encoded.Count / 256);
            header[10] = 0;
            header[11] = 0;
            header[12] = 0;
            List<byte> result = new List<byte>();
            result.AddRange(header);
            result.AddRange(encoded);
            buffer = result.ToArray();
            length = buffer.Length;
        }
    }


    /// <summary>
    /// Passes 24 rather than lines so the zero rows padded by the caller are packed too.
    /// </summary>
    private static void CompressBitImageRows24(
        ref byte[] buffer
        , ref int length
        , int width
        , int lastByte
        , int lines
        )
    {
        int headerSize = 4;
        int lineCount = 24;
        CompressRows(
            ref buffer
            , ref length
            , width
            , 2
            , 3
            , lastByte
            , headerSize
            , lineCount
            );
    }

    /// <summary>
    /// Column data is contiguous at 3 bytes per column, so shortening length drops the trailing
    /// blank columns; nothing changes when every column is used.
    /// </summary>
    private static void TrimEscXColumns(ref byte[] buffer, ref int length, int width, int lastColumn)
    {
        int columns = lastColumn + 1;
        if (columns < width)
        {
            buffer[2] = (byte)(columns % 256);
            buffer[3] = (byte)(columns / 256);
            Array.Copy(buffer, 4, buffer, 4, columns * 3);
            length = 4 + (columns * 3);
        }
    }

    /// <summary>
    /// lastByte counts the 3-byte header, so the new count is length - 3; a last nonzero byte at
    /// index 8 gives length 9 and count 6.
    /// </summary>
    private static void TrimRawLine(ref byte[] buffer, ref int length, int lastByte)
    {
        length = lastByte + 1;
        buffer[1] = (byte)((length - 3) % 256);
        buffer[2] = (byte)((length - 3) / 256);
    }

    private static void CompressGsRasterRows(ref byte[] buffer, ref int length, int width, int lastByte, int lines)
    {
        int headerSize = 8;
        CompressRows(
            ref buffer
            , ref length
            , width
            , 4
            , 5
            , lastByte
            , headerSize
            , lines
            );
    }

    /// <summary>
    /// Rewrites the column count and drops trailing blank columns; nothing changes when the last
    /// column holds black.
    /// </summary>
    private static void TrimEscStarColumns(ref byte[] buffer, ref int length, int width, int lastColumn)
    {
        int columns = lastColumn + 1;
        if (columns < width)
        {
            buffer[3] = (byte)(columns % 256);
            buffer[4] = (byte)(columns / 256);
            length = 5 + (columns * 3);
        }
    }

    /// <summary>
    /// Run-length codes the whole band with the EscPosMobile scheme. The header is ESC X '3' when
    /// the coded form is kept and ESC X '4' for raw data; width / 8 fits in one byte because the
    /// width is at most 1024.
    /// </summary>
    private static void CompressPageBlock(ref byte[] buffer, ref int length, int width, int lines)
    {
        bool compressed = true;
        List<byte> encoded = EncodeRunLength(buffer, length - 1, Emulation.EscPosMobile);
        if (encoded.Count > length - 1)
        {
            compressed = false;
        }
        byte[] header;
        byte[] body;
        if (compressed)
        {
            header = new byte[] { ControlCodes.Esc, 88, 51, (byte)(width / 8), (byte)lines };
            body = encoded.ToArray();
        }
        else
        {
            header = new byte[] { ControlCodes.Esc, 88, 52, (byte)(width / 8), (byte)lines };
            body = new byte[length];
            Array.Copy(buffer, 0, body, 0, length);
        }
        List<byte> result = new List<byte>();
        result.AddRange(header);
        result.AddRange(body);
        buffer = result.ToArray();
        length = buffer.Length;
    }

    /// <summary>
    /// Rewrites the single count byte and drops the blank columns after lastColumn.
    /// </summary>
    private static void TrimBitImageColumns8(ref byte[] buffer, ref int length, int width, int lastColumn)
    {
        int columns = lastColumn + 1;
        if (columns < width)
        {
            buffer[2] = (byte)columns;
            length = columns + 4;
        }
    }

    /// <summary>
    /// Codes data[0..lastIndex] as marker-prefixed runs. For example, 0,0,0,0,5,6,7,7,7 under
    /// StarPRNTL becomes 253,0 then 1,5,6 then 254,7: 7 bytes in place of 9.
    /// </summary>
    private static List<byte> EncodeRunLength(byte[] data, int lastIndex, Emulation emulation)
    {
        List<byte> result = new List<byte>();

        int position = 0;
        while (position < lastIndex + 1)
        {
            int rest = lastIndex - position;
            int consumed = 0;
            // One or two bytes left cannot form a repeat of 3, so they go out as a literal run.
            if (rest < 2)
            {
                byte[] tail = new byte[rest + 1];
                Array.Copy(data, position, tail, 0, rest + 1);
                AddLiteralRun(result, tail, emulation);
                consumed = rest + 1;
            }
            else
            {
                int repeats = CountRepeats(data, position, lastIndex, GetMaxRunLength(emulation));
                // A repeat run is used only for 3 or more equal bytes.
                if (repeats >= 3)
                {
                    AddRepeatRun(result, data[position], repeats, emulation);
                    consumed = repeats;
                }
                else
                {
                    // Always at least 1, since position does not start a run of 3, so the loop
                    // always advances.
                    int literals = CountLiterals(data, position, lastIndex, GetMaxRunLength(emulation));
                    byte[] literal = new byte[literals];
                    Array.Copy(data, position, literal, 0, literals);
                    AddLiteralRun(result, literal, emulation);
                    consumed = literals;
                }
            }
            position += consumed;
        }
        return result;
    }

    private static void AddRepeatRun(List<byte> result, byte value, int count, Emulation emulation)
    {
        result.Add(GetRepeatMarker(count, emulation));
        result.Add(value);
    }

    private static void AddLiteralRun(List<byte> result, byte[] values, Emulation emulation)
    {
        result.Add(GetLiteralMarker(values.Length, emulation));
        result.AddRange(values);
    }

    /// <summary>
    /// Counts bytes equal to data[start], stopping at maxRun or past lastIndex; the result is at
    /// least 1.
    /// </summary>
    private static int CountRepeats(byte[] data, int start, int lastIndex, int maxRun)
    {
        byte first = data[start];
        int count = 1;
        for (int step = 1; step < maxRun; ++step)
        {
            int index = start + step;
            if (lastIndex < index || first != data[index])
            {
                break;
            }
            ++count;
        }
        return count;
    }

    /// <summary>
    /// Stops before the first byte that begins a run of 3 or more, or at maxRun bytes, so literal
    /// runs never swallow a repeat.
    /// </summary>
    private static int CountLiterals(byte[] data, int start, int lastIndex, int maxRun)
    {
        int count = 0;
        for (int index = start; index < lastIndex + 1; ++index)
        {
            if (count >= maxRun || CountRepeats(data, index, lastIndex, maxRun) >= 3)
            {
                break;
            }
            ++count;
        }
        return count;
    }

    /// <summary>
    /// Caps one run. 58 stays below 64, so 192 | count and 128 | count leave the two high bits as
    /// the run type.
    /// </summary>
    private static int GetMaxRunLength(Emulation emulation)
    {
        switch (emulation)
        {
            case Emulation.EscPosMobile:
                return 58;
            case Emulation.StarPRNTL:
                return 128;
            default:
                return 0;
        }
    }

    private static byte GetRepeatMarker(int count, Emulation emulation)
    {
        switch (emulation)
        {
            case Emulation.EscPosMobile:
                return (byte)(192 | count);
            case Emulation.StarPRNTL:
                // 1 - count wraps in a byte: 3 gives 254 and 128 gives 129. Literal markers are
                // 0..127, so the ranges do not overlap.
                return (byte)(1 - count);
            default:
                return 0;
        }
    }

    private static byte GetLiteralMarker(int count, Emulation emulation)
    {
        switch (emulation)
        {
            case Emulation.EscPosMobile:
                return (byte)(128 | count);
            case Emulation.StarPRNTL:
                return (byte)(count - 1);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Narrows every row of a block to lastByte + 1 bytes and packs the rows together. Width 100
    /// (13 bytes per row), lastByte 4 and 8 lines with a 9-byte header move row 1 from offset 22 to
    /// 14, and so on, ending at length 49.
    /// </summary>
    private static void CompressRows(
        ref byte[] buffer
        , ref int length
        , int width
        , int lineSizeLowIndex // index in the buffer
        , int lineSizeHighIndex // index in the buffer
        , int lastByte // last used byte of a line
        , int headerSize
        , int lines // number of lines
        )
    {
        int compressedLineSize = lastByte + 1;
        if (compressedLineSize < (width + 7) / 8)
        {
            buffer[lineSizeLowIndex] = (byte)(compressedLineSize % 256);
            buffer[lineSizeHighIndex] = (byte)(compressedLineSize / 256);
            int destOffset = compressedLineSize + headerSize;
            int sourceOffset = (width + 7) / 8 + headerSize;

            // iteratively write the rows with smaller byte footprint.
            for (int line = 0; line < lines - 1; ++line)
            {
                // The destination is always below the source, and Array.Copy handles ranges that
                // overlap within the same array.
                Array.Copy(buffer, sourceOffset, buffer, destOffset, compressedLineSize);
                destOffset += compressedLineSize;
                sourceOffset += (width + 7) / 8;
            }

            length = (compressedLineSize * lines) + headerSize;
        }
    }

    /// <summary>
    /// Bytes 6 and 7 hold the row count in both the ESC GS S and GS v 0 headers.
    /// </summary>
    private static void SetLineCount(ref byte[] buffer, int lines)
    {
        buffer[6] = (byte)(lines % 256);
        buffer[7] = (byte)(lines / 256);
    }

    /// <summary>
    /// Adds one zero byte per 8 bits of offset, rounded up; offset 12 adds 2 bytes and offset 0
    /// adds none.
    /// </summary>
    private static void AddPadding(ref byte[] buffer, ref int length, int offset)
    {
        for (int bit = 0; bit < offset; bit += 8)
        {
            buffer[length++] = 0;
        }
    }

    /// <summary>
    /// Buffers are sized for the largest case, so only the first length bytes are sent.
    /// </summary>
    private static void AppendBuffer(List<byte> commandBuffer, byte[] buffer, int length)
    {
        commandBuffer.AddRange(buffer.Take(length));
    }

    /// <summary>
    /// Splits count into 3-byte ESC commands of at most 255 each; 600 gives 255, 255 and 90, and 0
    /// sends nothing.
    /// </summary>
    private static void AddFeedCommands(List<byte> commandBuffer, int count, byte command)
    {
        while (count != 0)
        {
            // send some number of feed commands
            byte amount;
            if (255 < count)
            {
                amount = 255;
                count -= 255;
            }
            else
            {
                amount = (byte)count;
                count = 0;
            }
            commandBuffer.AddRange(new byte[3] { ControlCodes.Esc/*escape sequence*/, command, amount });
        }
    }

    /// <summary>
    /// Resets count so the same blank rows are never fed twice.
    /// </summary>
    private static void FlushFeedLines(List<byte> commandBuffer, ref int count)
    {
        AddFeedCommands(commandBuffer, count, 73); // 'I'
        count = 0;
    }

    private static void AddFeedLines(List<byte> commandBuffer, int count)
    {
        AddFeedCommands(commandBuffer, count, 73); // 'I'
    }

    /// <summary>
    /// Sends ESC * r Y with three ASCII digits and a terminating 0, in steps of at most 100; 250
    /// gives "100", "100", then "050".
    /// </summary>
    private static void FlushRawFeed(List<byte> commandBuffer, ref int count)
    {

        while (count != 0)
        {
            byte hundreds;
            byte tens;
            byte units;
            if (100 <= count)
            {
                hundreds = 49;
                tens = 48;
                units = 48;
                count -= 100;
            }
            else
            {
                hundreds = (byte)(48 + count / 100);
                count %= 100;
                tens = (byte)(48 + count / 10);
                count %= 10;
                units = (byte)(48 + count);
                count = 0;
            }
            commandBuffer.AddRange(new byte[] { ControlCodes.Esc/*escape sequence*/, 42, 114, 89, hundreds, tens, units, 0 });
        }
    }

    private static void FlushRasterFeed(List<byte> commandBuffer, ref int count)
    {
        AddFeedCommands(commandBuffer, count, 74); // 'J'
        count = 0;
    }

    private static void AddBandFeed(List<byte> commandBuffer, int count)
    {
        AddFeedCommands(commandBuffer, count, 74); // 'J'
    }

    private static void FlushBandFeed(List<byte> commandBuffer, ref int count)
    {
        AddFeedCommands(commandBuffer, count, 74); // 'J'
        count = 0;
    }

    private static void FlushDotFeed(List<byte> commandBuffer, ref int count)
    {
        AddFeedCommands(commandBuffer, count, 74); // 'J'
        count = 0;
    }

    private static void AddDotFeed(List<byte> commandBuffer, int count)
    {
        AddFeedCommands(commandBuffer, count, 74); // 'J'
    }

    /// <summary>
    /// A command is sent when the position is nonzero or hasAbsolutePosition is set, so a zero
    /// position without hasAbsolutePosition adds nothing.
    /// </summary>
    private static void AddStarPosition(List<byte> commandBuffer, int positionX, bool hasAbsolutePosition)
    {
        if (positionX != 0 || hasAbsolutePosition)
        {
            commandBuffer.AddRange(new byte[]
            {
                ControlCodes.Esc,
                ControlCodes.Gs,
                65, // 'A'
                (byte)(positionX % 256), (byte)(positionX / 256)
            });
        }
    }

    /// <summary>
    /// ESC $ form of the horizontal position, with the same rule as AddStarPosition for when it is
    /// sent.
    /// </summary>
    private static void AddAbsolutePosition(List<byte> commandBuffer, int positionX, bool hasAbsolutePosition)
    {
        if (positionX != 0 || hasAbsolutePosition)
        {
            commandBuffer.AddRange(new byte[]
            {
                ControlCodes.Esc,
                36, // '$'
                (byte)(positionX % 256), (byte)(positionX / 256)
            });
        }
    }

    /// <summary>
    /// Opens page mode and sets an area at x = positionX, y = 0 with the given width and height. It
    /// then sets positionX to 0, since the area already carries the offset.
    /// </summary>
    private static void BeginPageMode(List<byte> commandBuffer, int width, int height, ref int positionX, bool omitPageMode)
    {
        // modifies positionX

        byte[] header;
        if (!omitPageMode)
        {
            header = new byte[]
            {
                ControlCodes.Esc,
                76, // 'L' page mode
                ControlCodes.Esc, 87,  // 'W' setarea
                (byte)(positionX % 256), (byte)(positionX / 256), // x
                0, 0, // y
                (byte)(width % 256), (byte)(width / 256), // xw
                (byte)(height % 256), (byte)(height / 256) // yw
            };
            positionX = 0;
        }
        else
        {
            header = new byte[0];
        }
        commandBuffer.AddRange(header);
    }

    /// <summary>
    /// FF ends page mode and is sent only if BeginPageMode opened it.
    /// </summary>
    private static void EndPageMode(List<byte> commandBuffer, bool omitPageMode)
    {
        if (!omitPageMode)
        {
            commandBuffer.Add(ControlCodes.Ff);
        }
    }

    /// <summary>
    /// ESC X '2' followed by the band height, sent after each page-mode band.
    /// </summary>
    private static void AddPageBand(List<byte> commandBuffer, int lines)
    {
        commandBuffer.AddRange(new byte[]
        {
            ControlCodes.Esc,
            88, // 'X'
            50, // '2'
            (byte)lines
        });
    }
}
