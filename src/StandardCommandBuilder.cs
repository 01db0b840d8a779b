/*
 * Maps each builder call to printer command bytes through static writer helpers, which append to
 * the inherited CommandBytes buffer in call order. Its own state is _pageMode. BeginPageMode sets
 * it, and BeginDocument, AppendInitialization and EndPageMode clear it. AppendBitmap reads the
 * flag to pick one of two raster encoders. The WithAbsolutePosition variants append the position
 * command and then the symbol through the class's own methods. Next to AlternateCommandBuilder,
 * this builder opens documents with a longer header, adds FS C 1 on initialization, and uses
 * different helpers for font style, logos, cuts and bitmaps.
 */
using System.Drawing;
using MivaDex.StarIOExtension;


internal class StandardCommandBuilder : CommandBuilderBase
{
    /// <summary>
    /// True only from BeginPageMode until the next EndPageMode, BeginDocument or
    /// AppendInitialization. It decides which bitmap encoder runs.
    /// </summary>
    private bool _pageMode = false;

    // document //
    override public void BeginDocument()
    {
        // Writes the header ESC @, GS P with two fixed bytes, and FS C 1, then clears the flag, so
        // a reused builder starts outside page mode.
        DocumentStartCommands.WriteDocumentStart(this.CommandBytes);
        _pageMode = false;
    }
    override public void EndDocument()
    {
        DocumentEndCommands.WriteEmptyEnd(this.CommandBytes);
    }

    // Initialization //
    override public void AppendInitialization(InitializationType type)
    {
        // Writes ESC @ followed by FS C 1 and clears the flag to match. Bitmaps after this call
        // use the line-mode encoder even without EndPageMode.
        InitializationCommands.WriteInitializeWithCodePage(this.CommandBytes,type);
        _pageMode = false;
    }

    // data //
    override public void Append(byte data)
    {
        RawByteWriter.AppendByte(this.CommandBytes, data);
    }

    // data //
    override public void Append(byte[] data)
    {
        RawByteWriter.AppendBytes(this.CommandBytes, data);
    }

    // font //
    override public void AppendFontStyle(FontStyleType style)
    {
        // ESC M with 0 for font A and 1 for font B. Any other value throws KeyNotFoundException
        // before anything is appended.
        FontStyleCommands.WriteFontMode(this.CommandBytes, style);
    }
    override public void AppendCodePage(CodePageType type)
    {
        CodePageCommands.AppendEscCodePage(this.CommandBytes, type);
    }
    override public void AppendInternational(InternationalType type)
    {
        InternationalCharacterCommands.AppendInternationalTypeVariant(this.CommandBytes, type);
    }

    // Feed //
    override public void AppendLineFeed()
    {
        LineFeedCommands.WriteLineFeedAlt(this.CommandBytes);
    }
    override public void AppendLineFeed(int n)
    {
        // n is clamped to 0..255 and written as ESC d n, so 0 still appends three bytes.
        LineFeedCommands.WriteFeedLines(this.CommandBytes, n);
    }
    override public void AppendUnitFeed(int n)
    {
        UnitFeedWriter.AppendUnitFeedAlternate(this.CommandBytes, n);
    }
  
    // Format //
    override public void AppendCharacterSpace(int n)
    {
        CharacterSpacingCommands.AppendPrintSpacing(this.CommandBytes, n);
    }
    override public void AppendLineSpace(int n)
    {
        // n is clamped to 0..127 and written as ESC 3 n, the same bytes the alternate builder
        // produces.
        LineSpacingCommands.WriteLineSpaceFixed(this.CommandBytes, n);
    }
    override public void AppendEmphasis(bool enable)
    {
        EmphasisCommands.WriteEmphasisAlternate(this.CommandBytes,enable);
    }
    override public void AppendInvert(bool enable)
    {
        InvertCommands.WriteInvert(this.CommandBytes,enable);
    }
    override public void AppendMultiple(int width, int height)
    {
        // Both factors are clamped to 1..8 and packed as high and low nibble after GS !. For
        // example, 1 by 1 gives 0x00.
        MagnificationCommands.WriteCharacterSize(this.CommandBytes, width, height);
    }
    override public void AppendUnderLine(bool enable)
    {
        UnderlineWriter.AppendUnderLine(this.CommandBytes, enable);
    }

    // logo //
    override public void AppendLogo(LogoSize size, int n)
    {
        // FS p, then n clamped to 1..255 and kept 1-based, then the size digit. For example,
        // DoubleHeight gives '2'.
        LogoCommands.WriteLogoDirect(this.CommandBytes, size, n);
    }

    // position //
    override public void AppendAbsolutePosition(int n)
    {
        AbsolutePositionCommands.AppendLegacyAbsolutePosition(this.CommandBytes, n);
    }
    override public void AppendAlignment(AlignmentPosition position)
    {
        AlignmentCommands.AppendAlignmentShort(this.CommandBytes, position);
    }
    override public void AppendHorizontalTabPosition(int[] position)
    {
        TabPositionCommands.AppendTabPositionsAlternate(this.CommandBytes, position);
    }
    
    // cut //
    override public void AppendCutPaper(CutPaperAction action)
    {
        // LF, then GS V, a code and 0. FullCut, PartialCut, FullCutWithFeed and PartialCutWithFeed
        // give '0', '1', 'A' and 'B', and TearOff shares 'B'.
        CutPaperCommands.WriteLegacyCut(this.CommandBytes, action);
    }

    // peripheral //
    override public void AppendPeripheral(PeripheralChannel channel, int msec)
    {
        PeripheralCommands.AppendPeripheralTiming(this.CommandBytes, channel, msec);
    }

    // sound //
    override public void AppendSound(SoundChannel channel, int repeat, int pitch, int time)
    {
        SoundCommands.AppendSoundSettings(this.CommandBytes, channel, repeat, pitch, time);
    }

    // barcode //
    override public void AppendBarcode(byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri)
    {
        BarcodeCommands.AppendEscPosBarcode(this.CommandBytes, data, symbology, width, height, hri);
    }

    override public void AppendBarcodeWithAbsolutePosition(byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri, int position)
    {
        // The position bytes are appended first, so they sit directly before the barcode bytes.
        AppendAbsolutePosition(position);
        AppendBarcode(data, symbology, width, height, hri);
    }

    override public void AppendPdf417(byte[] data, int column, int line, Pdf417Level level, int moduleWidth, int aspectRatio)
    {
        Pdf417Commands.AppendPdf417Symbol(this.CommandBytes, data, column, line, level, moduleWidth, aspectRatio);
    }
    override public void AppendPdf417WithAbsolutePosition(byte[] data, int column, int line, Pdf417Level level, int moduleWidth, int aspectRatio, int position)
    {
        // Same ordering: position, then the PDF417 bytes.
        AppendAbsolutePosition(position);
        AppendPdf417(data, column, line, level, moduleWidth, aspectRatio);
    }
    override public void AppendQrCode(byte[] data, QrCodeModel model, QrCodeLevel level, int cell)
    {
        QrCodeCommands.AppendQrCodeStored(this.CommandBytes, data, model, level, cell);
    }
    override public void AppendQrCodeWithAbsolutePosition(byte[] data, QrCodeModel model, QrCodeLevel level, int cell, int position)
    {
        // Same ordering: position, then the QR code bytes.
        AppendAbsolutePosition(position);
        AppendQrCode(data, model, level, cell);
    }
    
    // bitmap //
    override internal void AppendBitmap(DitheredBitmap bitmap, int position, bool hasAbsolutePosition, bool compressionFlag)
    {
        // Outside page mode one encoder runs, and inside page mode the other. The early return
        // makes sure each bitmap is encoded exactly once.
        if (_pageMode == false)
        {
            RasterEncoder.EncodeBitmapVariant8(this.CommandBytes, bitmap, position, hasAbsolutePosition, compressionFlag);
            return;
        }
        RasterEncoder.EncodeBitmapBands24(this.CommandBytes, bitmap, position, hasAbsolutePosition, compressionFlag);
    }

    // black mark //
    public override void AppendBlackMark(BlackMarkType type)
    {
        BlackMarkCommands.AppendBlackMarkSelect(this.CommandBytes, type);
    }

    // page mode //
    public override void BeginPageMode(Rectangle rectangle, BitmapConverterRotation rotation)
    {
        PageModeCommands.AppendBeginPageModeLegacy(this.CommandBytes, rectangle, rotation);
        // The flag is set after the begin bytes, so every later bitmap uses the page-mode encoder
        // until the flag is cleared.
        _pageMode = true;
    }

    public override void EndPageMode()
    {
        PageModeEndCommands.AppendEndPageModeLegacy(this.CommandBytes);
        // The flag is cleared with the end bytes, so bitmaps after this call go back to the
        // line-mode encoder.
        _pageMode = false;
    }

    // Vertical Absolute Position //
    public override void AppendPageModeVerticalAbsolutePosition(int n)
    {
        PositionCommands.AppendAbsolutePositionLegacy(this.CommandBytes, n);
    }

    // Page Mode Rotation //
    public override void AppendPageModeRotation(BitmapConverterRotation rotation)
    {
        RotationCommands.AppendRotationCommand(this.CommandBytes, rotation);
    }

    // top margin //
    public override void AppendTopMargin(int n)
    {
        TopMarginWriter.AppendTopMarginNone(this.CommandBytes, n);
    }

    // printable area //
    public override void AppendPrintableArea(PrintableAreaType type)
    {
        PrintableAreaCommands.AppendPrintableAreaAlternate(this.CommandBytes,type);
    }

    // Cjk Unified Ideograph //
    public override void AppendCjkUnifiedIdeographFont(params CjkUnifiedIdeographFont[] param)
    {
        CjkFontCommands.AppendFontNone(this.CommandBytes, param);
    }

    // Hold/Print //
    public override void AppendHoldPrint(HoldPrintType type)
    {
        HoldPrintCommands.AppendHoldPrintReserved3(this.CommandBytes, type);
    }

    // Paper Present Sensor Function //
    public override void AppendPaperPresentStatus(PaperPresentStatusType type)
    {
        PaperPresentStatusCommands.AppendPaperPresentStatusReserved3(this.CommandBytes, type);
    }
    
    // Label //
    public override void AppendLabel(LabelType type)
    {
        LabelCommands.AppendLabelReserved3(this.CommandBytes, type);
    }
}
