/*
 * Declares the command set that every printer dialect builder implements, so callers write one
 * sequence of calls and pick the dialect once at CommandBuilderFactory. Appends land in Commands
 * in call order, and the tests show the same calls giving a different byte stream for each
 * dialect, even without BeginDocument. Most settings come as a bare form and as a form that also
 * takes data bytes. Symbol and bitmap appends each come in plain, absolute-position and alignment
 * variants.
 */
using System.Drawing;

namespace MivaDex.StarIOExtension
{
    /// <summary>
    /// A printer command builder of one dialect; get one from CommandBuilderFactory.
    /// </summary>
    public interface ICommandBuilder
    {
        /// <summary>
        /// Holds every byte appended so far; the tests compare its hex straight after appending,
        /// and after Clear followed by a refused append it is empty.
        /// </summary>
        byte[] Commands { get; }

        /// <summary>
        /// Empties the buffer so one builder can run another case, as the Code128 test does between
        /// its two mobile appends.
        /// </summary>
        void Clear();
        void AppendRaw(byte data);
        void AppendRaw(byte[] data);
        /// <summary>
        /// The example program wraps its receipt in BeginDocument and EndDocument before it reads
        /// Commands.
        /// </summary>
        void BeginDocument();
        void EndDocument();
        void AppendInitialization(InitializationType type);
        void Append(byte data);
        void Append(byte[] data);
        void AppendFontStyle(FontStyleType type);
        void AppendCodePage(CodePageType type);
        void AppendInternational(InternationalType type);
        void AppendLineFeed();
        void AppendLineFeed(int n);
        void AppendLineFeed(byte[] data);
        void AppendLineFeed(byte[] data, int n);
        void AppendUnitFeed(int n);
        void AppendUnitFeed(byte[] data, int n);
        void AppendCharacterSpace(int n);
        void AppendLineSpace(int n);
        void AppendEmphasis(bool enabled);
        void AppendEmphasis(byte[] data);
        void AppendInvert(bool enabled);
        void AppendInvert(byte[] data);
        void AppendMultiple(int width, int height);
        void AppendMultiple(byte[] data, int width, int height);
        void AppendMultipleHeight(int n);
        void AppendMultipleHeight(byte[] data, int n);
        void AppendMultipleWidth(int n);
        void AppendMultipleWidth(byte[] data, int n);
        void AppendUnderLine(bool enabled);
        void AppendUnderLine(byte[] data);
        void AppendLogo(LogoSize size, int number);
        void AppendAbsolutePosition(int n);
        void AppendAbsolutePosition(byte[] data, int n);
        void AppendAlignment(AlignmentPosition position);
        void AppendAlignment(byte[] data, AlignmentPosition position);
        void AppendHorizontalTabPosition(int[] n);
        void AppendCutPaper(CutPaperAction action);
        void AppendPeripheral(PeripheralChannel channel);
        void AppendPeripheral(PeripheralChannel channel, int n);
        void AppendSound(SoundChannel channel);
        void AppendSound(SoundChannel channel, int repeat);
        void AppendSound(SoundChannel channel, int repeat, int pitch, int time);
        /// <summary>
        /// A height larger than one byte is clamped rather than wrapped: the tests pass 300, and
        /// every dialect writes FF, not 2C. In EscPosMobile, Code128 data with a byte outside
        /// 0x20..0x7F appends nothing.
        /// </summary>
        void AppendBarcode(byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri);
        /// <summary>
        /// In the tests, position 40 is written as 28 00 before the symbol. StarPRNT puts it after
        /// ESC GS A, and both ESC/POS dialects put it after ESC $.
        /// </summary>
        void AppendBarcodeWithAbsolutePosition(byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri, int position);
        /// <summary>
        /// Sets the given alignment before the symbol and left alignment after it, as the Center
        /// and Right cases in the tests show.
        /// </summary>
        void AppendBarcodeWithAlignment(byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri, AlignmentPosition position);
        /// <summary>
        /// In the StarPRNT tests, a module width of 1 is written as 02 and an aspect ratio of 9 as
        /// 08, so both are held within a range.
        /// </summary>
        void AppendPdf417(byte[] data, int column, int line, Pdf417Level level, int moduleWidth, int aspectRatio);
        void AppendPdf417WithAbsolutePosition(byte[] data, int column, int line, Pdf417Level level, int moduleWidth, int aspectRatio, int position);
        void AppendPdf417WithAlignment(byte[] data, int column, int line, Pdf417Level level, int moduleWidth, int aspectRatio, AlignmentPosition position);
        /// <summary>
        /// StarPRNT writes the model as given, 01 for No1, and writes a cell size of 9 as 08.
        /// </summary>
        void AppendQrCode(byte[] data, QrCodeModel model, QrCodeLevel level, int cellSize);
        void AppendQrCodeWithAbsolutePosition(byte[] data, QrCodeModel model, QrCodeLevel level, int cellSize, int position);
        void AppendQrCodeWithAlignment(byte[] data, QrCodeModel model, QrCodeLevel level, int cellSize, AlignmentPosition position);
        void AppendBitmap(Bitmap image, bool diffusion);
        void AppendBitmap(Bitmap image, bool diffusion, BitmapConverterRotation rotation);
        void AppendBitmap(Bitmap image, bool diffusion, int width, bool bothScale);
        void AppendBitmap(Bitmap image, bool diffusion, int width, bool bothScale, BitmapConverterRotation rotation);
        void AppendBitmapWithAbsolutePosition(Bitmap image, bool diffusion, int position);
        void AppendBitmapWithAbsolutePosition(Bitmap image, bool diffusion, BitmapConverterRotation rotation, int position);
        void AppendBitmapWithAbsolutePosition(Bitmap image, bool diffusion, int width, bool bothScale, int position);
        void AppendBitmapWithAbsolutePosition(Bitmap image, bool diffusion, int width, bool bothScale, BitmapConverterRotation rotation, int position);
        void AppendBitmapWithAlignment(Bitmap image, bool diffusion, AlignmentPosition position);
        void AppendBitmapWithAlignment(Bitmap image, bool diffusion, BitmapConverterRotation rotation, AlignmentPosition position);
        void AppendBitmapWithAlignment(Bitmap image, bool diffusion, int width, bool bothScale, AlignmentPosition position);
        void AppendBitmapWithAlignment(Bitmap image, bool diffusion, int width, bool bothScale, BitmapConverterRotation rotation, AlignmentPosition position);
        void AppendBlackMark(BlackMarkType type);
        void BeginPageMode(Rectangle region, BitmapConverterRotation rotation);
        void EndPageMode();
        void AppendPageModeVerticalAbsolutePosition(int pos);
        void AppendPageModeRotation(BitmapConverterRotation rotation);
        void AppendTopMargin(int margin);
        void AppendPrintableArea(PrintableAreaType area);
        void AppendCjkUnifiedIdeographFont(params CjkUnifiedIdeographFont[] fonts);
        void AppendHoldPrint(HoldPrintType type);
        void AppendPaperPresentStatus(PaperPresentStatusType type);
        void AppendLabel(LabelType type);
    }
}
