/*
 * Accumulates printer command bytes in a single shared list and layers convenience overloads over
 * abstract primitives that concrete builders implement. Most overloads wrap their payload in three
 * steps: a primitive switches a mode on, the data goes out through the abstract Append, then the
 * mode is set to a fixed default such as Left alignment, size 1x1 or false. Bitmap overloads fill
 * in missing arguments, dither the image into a DitheredBitmap and end in the internal
 * four-argument AppendBitmap. Callers read the finished bytes through Commands and can reuse the
 * builder after Clear.
 */
using System.Collections.Generic;
using System.Drawing;
using MivaDex.StarIOExtension;

internal abstract class CommandBuilderBase : ICommandBuilder
{
    /// <summary>
    /// The one buffer behind every append path, subclasses included; the constructor creates it, so
    /// it is not null before the first append.
    /// </summary>
    protected List<byte> CommandBytes;

    /// <summary>
    /// ToArray copies the list, so the returned array is a snapshot that later appends or Clear do
    /// not change.
    /// </summary>
    public byte[] Commands => CommandBytes.ToArray();

    public CommandBuilderBase() => CommandBytes = new List<byte>();

    /// <summary>
    /// Empties the buffer so the same builder can start a new job; no reset commands are written,
    /// so printer modes set earlier are not undone in the bytes.
    /// </summary>
    public void Clear() => CommandBytes.Clear();

    /// <summary>
    /// Raw writes go straight into the buffer through RawByteWriter instead of the abstract Append,
    /// so any handling a subclass puts in Append is skipped for these bytes.
    /// </summary>
    public void AppendRaw(byte data) => RawByteWriter.AppendByte(CommandBytes, data);
    public void AppendRaw(byte[] data) => RawByteWriter.AppendBytes(CommandBytes, data);

    public void AppendLineFeed(byte[] data)
    {
        Append(data);
        AppendLineFeed();
    }

    public void AppendLineFeed(byte[] data, int n)
    {
        Append(data);
        AppendLineFeed(n);
    }

    public void AppendUnitFeed(byte[] data, int n)
    {
        Append(data);
        AppendUnitFeed(n);
    }

    /// <summary>
    /// The mode is switched off afterwards rather than restored, so calling this inside an already
    /// emphasised run ends emphasis for the rest of that run; AppendInvert and AppendUnderLine
    /// behave the same way.
    /// </summary>
    public void AppendEmphasis(byte[] data)
    {
        AppendEmphasis(true);
        Append(data);
        AppendEmphasis(false);
    }

    public void AppendInvert(byte[] data)
    {
        AppendInvert(true);
        Append(data);
        AppendInvert(false);
    }

    /// <summary>
    /// The closing AppendMultiple(1, 1) resets both dimensions, whatever size was in force before
    /// the call.
    /// </summary>
    public void AppendMultiple(byte[] data, int width, int height)
    {
        AppendMultiple(width, height);
        Append(data);
        AppendMultiple(1, 1);
    }

    /// <summary>
    /// Passes width 1, so any width enlargement set earlier is cancelled; AppendMultipleWidth
    /// likewise forces height back to 1.
    /// </summary>
    public void AppendMultipleHeight(int n)
    {
        AppendMultiple(1, n);
    }

    /// <summary>
    /// The trailing AppendMultipleHeight(1) becomes AppendMultiple(1, 1), leaving normal size in
    /// both directions.
    /// </summary>
    public void AppendMultipleHeight(byte[] data, int n)
    {
        AppendMultipleHeight(n);
        Append(data);
        AppendMultipleHeight(1);
    }

    public void AppendMultipleWidth(int n)
    {
        AppendMultiple(n, 1);
    }

    public void AppendMultipleWidth(byte[] data, int n)
    {
        AppendMultipleWidth(n);
        Append(data);
        AppendMultipleWidth(1);
    }

    public void AppendUnderLine(byte[] data)
    {
        AppendUnderLine(true);
        Append(data);
        AppendUnderLine(false);
    }

    /// <summary>
    /// Unlike the neighbouring data overloads, nothing is written after the data to undo the
    /// position command.
    /// </summary>
    public void AppendAbsolutePosition(byte[] data, int n)
    {
        AppendAbsolutePosition(n);
        Append(data);
    }

    /// <summary>
    /// Alignment falls back to Left, not to the alignment that was active before the call.
    /// </summary>
    public void AppendAlignment(byte[] data, AlignmentPosition position)
    {
        AppendAlignment(position);
        Append(data);
        AppendAlignment(AlignmentPosition.Left);
    }

    /// <summary>
    /// Supplies 200 as the n argument of the two-argument abstract overload.
    /// </summary>
    public void AppendPeripheral(PeripheralChannel channel)
    {
        AppendPeripheral(channel, 200);
    }

    /// <summary>
    /// Fills pitch and time with 200 each; the one-argument overload below comes through here with
    /// repeat 1, so it ends as AppendSound(channel, 1, 200, 200).
    /// </summary>
    public void AppendSound(SoundChannel channel, int repeat)
    {
        AppendSound(channel, repeat, 200, 200);
    }

    public void AppendSound(SoundChannel channel)
    {
        AppendSound(channel, 1);
    }

    /// <summary>
    /// Alignment surrounds the whole symbol and returns to Left afterwards; the PDF417 and QR code
    /// variants below follow the same pattern.
    /// </summary>
    public void AppendBarcodeWithAlignment(byte[] data, BarcodeSymbology symbology,
        BarcodeWidth width, int height, bool hri, AlignmentPosition position)
    {
        AppendAlignment(position);
        AppendBarcode(data, symbology, width, height, hri);
        AppendAlignment(AlignmentPosition.Left);
    }

    public void AppendPdf417WithAlignment(byte[] data, int column, int line,
        Pdf417Level level, int moduleWidth, int aspectRatio, AlignmentPosition position)
    {
        AppendAlignment(position);
        AppendPdf417(data, column, line, level, moduleWidth, aspectRatio);
        AppendAlignment(AlignmentPosition.Left);
    }

    public void AppendQrCodeWithAlignment(byte[] data, QrCodeModel model,
        QrCodeLevel level, int cellSize, AlignmentPosition position)
    {
        AppendAlignment(position);
        AppendQrCode(data, model, level, cellSize);
        AppendAlignment(AlignmentPosition.Left);
    }

    /// <summary>
    /// The image is dithered and converted before anything is written, and subclasses receive only
    /// the resulting DitheredBitmap.
    /// </summary>
    public void AppendBitmap(Bitmap image, bool diffusion, int width,
        bool bothScale, BitmapConverterRotation rotation)
    {
        DitheredBitmap convertedBitmap = new DitheredBitmap(image, diffusion, width, bothScale, rotation);
        // Position 0 with hasAbsolutePosition false leaves placement to the current alignment;
        // compression stays enabled for plain bitmaps.
        AppendBitmap(convertedBitmap, 0, false, true);
    }

    /// <summary>
    /// This and the shorter overloads below pass width -1, bothScale true and
    /// BitmapConverterRotation.Normal for arguments they lack, so each ends in the five-argument
    /// form above.
    /// </summary>
    public void AppendBitmap(Bitmap image, bool diffusion, BitmapConverterRotation rotation)
    {
        AppendBitmap(image, diffusion, -1, true, rotation);
    }

    public void AppendBitmap(Bitmap image, bool diffusion, int width,
        bool bothScale)
    {
        AppendBitmap(image, diffusion, width, bothScale, BitmapConverterRotation.Normal);
    }


    public void AppendBitmap(Bitmap image, bool diffusion)
    {
        AppendBitmap(image, diffusion, -1, true, BitmapConverterRotation.Normal);
    }

    /// <summary>
    /// Same conversion as the plain overload, but position goes to the subclass with
    /// hasAbsolutePosition set to true.
    /// </summary>
    public void AppendBitmapWithAbsolutePosition(Bitmap image, bool diffusion, int width,
        bool bothScale, BitmapConverterRotation rotation, int position)
    {
        DitheredBitmap convertedBitmap = new DitheredBitmap(image, diffusion, width, bothScale, rotation);
        AppendBitmap(convertedBitmap, position, true, true);
    }

    /// <summary>
    /// Argument defaults match the plain bitmap overloads: width -1, bothScale true, rotation
    /// Normal.
    /// </summary>
    public void AppendBitmapWithAbsolutePosition(Bitmap image, bool diffusion, BitmapConverterRotation rotation, int position)
    {
        AppendBitmapWithAbsolutePosition(image, diffusion, -1, true, rotation, position);
    }

    public void AppendBitmapWithAbsolutePosition(Bitmap image, bool diffusion, int width,
        bool bothScale, int position)
    {
        AppendBitmapWithAbsolutePosition(image, diffusion, width, bothScale, BitmapConverterRotation.Normal, position);
    }

    public void AppendBitmapWithAbsolutePosition(Bitmap image, bool diffusion, int position)
    {
        AppendBitmapWithAbsolutePosition(image, diffusion, -1, true, BitmapConverterRotation.Normal, position);
    }

    /// <summary>
    /// The image is converted before the alignment command, so if conversion throws, no alignment
    /// bytes reach the buffer.
    /// </summary>
    public void AppendBitmapWithAlignment(Bitmap image, bool diffusion, int width,
        bool bothScale, BitmapConverterRotation rotation, AlignmentPosition position)
    {
        DitheredBitmap convertedBitmap = new DitheredBitmap(image, diffusion, width, bothScale, rotation);
        AppendAlignment(position);
        // Unlike the other bitmap overloads, compression is passed as false here, so aligned
        // bitmaps keep their full width.
        AppendBitmap(convertedBitmap, 0, false, false);
        AppendAlignment(AlignmentPosition.Left);
    }

    /// <summary>
    /// These shorter forms only fill in width -1, bothScale true or rotation Normal before
    /// delegating to the six-argument form above.
    /// </summary>
    public void AppendBitmapWithAlignment(Bitmap image, bool diffusion, BitmapConverterRotation rotation, AlignmentPosition position)
    {
        AppendBitmapWithAlignment(image, diffusion, -1, true, rotation, position);
    }

    public void AppendBitmapWithAlignment(Bitmap image, bool diffusion, int width,
        bool bothScale, AlignmentPosition position)
    {
        AppendBitmapWithAlignment(image, diffusion, width, bothScale, BitmapConverterRotation.Normal, position);
    }

    public void AppendBitmapWithAlignment(Bitmap image, bool diffusion, AlignmentPosition position)
    {
        AppendBitmapWithAlignment(image, diffusion, -1, true, BitmapConverterRotation.Normal, position);
    }

    /* [Abstract Methods] */
    public abstract void BeginDocument();
    public abstract void EndDocument();
    public abstract void AppendInitialization(InitializationType type);
    /// <summary>
    /// Every data-taking wrapper above writes its payload through these Append members, so a
    /// subclass's handling of payload bytes applies to all of them.
    /// </summary>
    public abstract void Append(byte data);
    public abstract void Append(byte[] data);
    public abstract void AppendFontStyle(FontStyleType type);
    public abstract void AppendCodePage(CodePageType type);
    public abstract void AppendInternational(InternationalType type);
    public abstract void AppendLineFeed();
    public abstract void AppendLineFeed(int n);
    public abstract void AppendUnitFeed(int n);
    public abstract void AppendCharacterSpace(int n);
    public abstract void AppendLineSpace(int n);
    public abstract void AppendEmphasis(bool enabled);
    public abstract void AppendInvert(bool enabled);
    public abstract void AppendMultiple(int width, int height);
    public abstract void AppendUnderLine(bool enabled);
    public abstract void AppendLogo(LogoSize size, int number);
    public abstract void AppendAbsolutePosition(int n);
    public abstract void AppendAlignment(AlignmentPosition position);
    public abstract void AppendHorizontalTabPosition(int[] n);
    public abstract void AppendCutPaper(CutPaperAction action);
    public abstract void AppendPeripheral(PeripheralChannel channel, int n);
    public abstract void AppendSound(SoundChannel channel, int repeat, int pitch, int time);
    public abstract void AppendBarcode(byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri);
    public abstract void AppendBarcodeWithAbsolutePosition(byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri, int position);
    public abstract void AppendPdf417(byte[] data, int column, int line, Pdf417Level level, int moduleWidth, int aspectRatio);
    public abstract void AppendPdf417WithAbsolutePosition(byte[] data, int column, int line, Pdf417Level level, int moduleWidth, int aspectRatio, int position);
    public abstract void AppendQrCode(byte[] data, QrCodeModel model, QrCodeLevel level, int cellSize);
    public abstract void AppendQrCodeWithAbsolutePosition(byte[] data, QrCodeModel model, QrCodeLevel level, int cellSize, int position);
    /// <summary>
    /// All public bitmap overloads end here; the alignment-based and plain callers pass position 0
    /// with hasAbsolutePosition false, and only the absolute-position callers pass true.
    /// </summary>
    internal abstract void AppendBitmap(DitheredBitmap image, int position, bool hasAbsolutePosition, bool compressionFlag);
    public abstract void AppendBlackMark(BlackMarkType type);
    /// <summary>
    /// Paired with EndPageMode below; nothing in this class records whether a page-mode region is
    /// open, so callers must keep the calls balanced themselves.
    /// </summary>
    public abstract void BeginPageMode(Rectangle region, BitmapConverterRotation rotation);
    public abstract void EndPageMode();
    public abstract void AppendPageModeVerticalAbsolutePosition(int pos);
    public abstract void AppendPageModeRotation(BitmapConverterRotation rotation);
    public abstract void AppendTopMargin(int margin);
    public abstract void AppendPrintableArea(PrintableAreaType area);
    public abstract void AppendCjkUnifiedIdeographFont(params CjkUnifiedIdeographFont[] fonts);
    public abstract void AppendHoldPrint(HoldPrintType type);
    public abstract void AppendPaperPresentStatus(PaperPresentStatusType type);
    public abstract void AppendLabel(LabelType type);
}
