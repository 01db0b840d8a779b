/*
 * Turns each builder call into printer command bytes by handing the inherited CommandBytes buffer
 * to a static writer helper, which appends to it. Bytes are added in call order. The class's only
 * state is _pageMode. BeginPageMode sets it, and BeginDocument, AppendInitialization and
 * EndPageMode clear it. AppendBitmap passes the flag to the raster encoder, so a bitmap is encoded
 * for whichever mode is current when it is appended. The WithAbsolutePosition methods call the
 * position method and then the symbol method, so mode and position calls must come before the
 * content they govern.
 */
using System.Drawing;
using MivaDex.StarIOExtension;


internal class AlternateCommandBuilder : CommandBuilderBase
{
    /// <summary>
    /// True only from BeginPageMode until the next EndPageMode, BeginDocument or
    /// AppendInitialization, and AppendBitmap is the only reader in this class. If a new path that
    /// emits a reset does not clear it, later bitmaps are encoded for page mode after the reset
    /// bytes.
    /// </summary>
    private bool _pageMode = false;

    // document //
    override public void BeginDocument()
    {
        // Writes ESC @ and clears the flag, so a builder reused for a second document does not
        // carry page mode over from the first.
        DocumentStartCommands.WriteReset(this.CommandBytes);
        _pageMode = false;
    }
    override public void EndDocument()
    {
        // Nothing is appended at the end of a document, so the output is exactly what the earlier
        // calls appended.
        DocumentEndCommands.WriteEmptyEnd(this.CommandBytes);
    }

    // Initialization //
    override public void AppendInitialization(InitializationType type)
    {
        // ESC @ is appended and the flag is cleared to match. After this call, bitmaps are encoded
        // as outside page mode even if EndPageMode was never called.
        InitializationCommands.WriteInitializeReset(this.CommandBytes,type);
        _pageMode = false;
    }

    // data //
    override public void Append(byte data)
    {
        // The byte is appended as given, with no escaping, so a data byte that equals a control
        // code lands in the stream unchanged.
        RawByteWriter.AppendByte(this.CommandBytes, data);
    }

    // data //
    override public void Append(byte[] data)
    {
        // A null array appends nothing, because RawByteWriter returns early instead of throwing.
        RawByteWriter.AppendBytes(this.CommandBytes, data);
    }

    // font //
    override public void AppendFontStyle(FontStyleType style)
    {
        // Appends no bytes for any style, so a font style request leaves the output unchanged
        // here.
        FontStyleCommands.WriteFontStyleEmpty(this.CommandBytes, style);
    }
    override public void AppendCodePage(CodePageType type)
    {
        CodePageCommands.AppendEscCodePageLegacy(this.CommandBytes, type);
    }
    override public void AppendInternational(InternationalType type)
    {
        InternationalCharacterCommands.AppendInternationalTypeCompact(this.CommandBytes, type);
    }

    // Feed //
    override public void AppendLineFeed()
    {
        LineFeedCommands.WriteLineFeedAlt(this.CommandBytes);
    }
    override public void AppendLineFeed(int n)
    {
        // n is clamped to 0..255 and written as ESC d n. A count of 0 still appends the three
        // bytes.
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
        // n is clamped to 0..127 and written as ESC 3 n. For example, n = 200 becomes ESC 3 127.
        LineSpacingCommands.WriteLineSpaceLegacy(this.CommandBytes, n);
    }
    override public void AppendEmphasis(bool enable)
    {
        // Three bytes: ESC E followed by 1 to enable or 0 to disable.
        EmphasisCommands.WriteEmphasisAlternate(this.CommandBytes,enable);
    }
    override public void AppendInvert(bool enable)
    {
        // Three bytes: GS B followed by 1 or 0.
        InvertCommands.WriteInvert(this.CommandBytes,enable);
    }
    override public void AppendMultiple(int width, int height)
    {
        // Both factors are clamped to 1..8 and packed into one byte after GS !. For example, width
        // 2 and height 3 give 0x12.
        MagnificationCommands.WriteCharacterSize(this.CommandBytes, width, height);
    }
    override public void AppendUnderLine(bool enable)
    {
        UnderlineWriter.AppendUnderLine(this.CommandBytes, enable);
    }

    // logo //
    override public void AppendLogo(LogoSize size, int n)
    {
        // n is clamped to 1..255 and sent zero-based as ESC f n-1 LF. For example, n = 1 is
        // written as 0.
        LogoCommands.WriteLogoSelect(this.CommandBytes, size, n);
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
        TabPositionCommands.AppendTabPositionsNone(this.CommandBytes, position);
    }
    
    // cut //
    override public void AppendCutPaper(CutPaperAction action)
    {
        // FullCutWithFeed, PartialCutWithFeed and TearOff get four LF bytes, and every other
        // action gets one. ESC z ESC y follows in every case.
        CutPaperCommands.WriteFeedBeforeCut(this.CommandBytes, action);
    }

    // peripheral //
    override public void AppendPeripheral(PeripheralChannel channel, int msec)
    {
        PeripheralCommands.AppendPeripheralStub(this.CommandBytes, channel, msec);
    }

    // sound //
    override public void AppendSound(SoundChannel channel, int repeat, int pitch, int time)
    {
        SoundCommands.AppendSoundSettingsStub(this.CommandBytes, channel, repeat, pitch, time);
    }

    // barcode //
    override public void AppendBarcode(byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri)
    {
        BarcodeCommands.AppendEscPosMobileBarcode(this.CommandBytes, data, symbology, width, height, hri);
    }
    override public void AppendBarcodeWithAbsolutePosition(byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri, int position)
    {
        // The position bytes are appended first, so they sit directly before the barcode bytes in
        // the buffer.
        AppendAbsolutePosition(position);
        AppendBarcode(data, symbology, width, height, hri);
    }
    override public void AppendPdf417(byte[] data, int column, int line, Pdf417Level level, int moduleWidth, int aspectRatio)
    {
        Pdf417Commands.AppendPdf417Legacy(this.CommandBytes, data, column, line, level, moduleWidth, aspectRatio);
    }
    override public void AppendPdf417WithAbsolutePosition(byte[] data, int column, int line, Pdf417Level level, int moduleWidth, int aspectRatio, int position)
    {
        // Same ordering as the barcode variant: position first, then the PDF417 bytes.
        AppendAbsolutePosition(position);
        AppendPdf417(data, column, line, level, moduleWidth, aspectRatio);
    }
    override public void AppendQrCode(byte[] data, QrCodeModel model, QrCodeLevel level, int cell)
    {
        QrCodeCommands.AppendQrCodeLegacy(this.CommandBytes, data, model, level, cell);
    }
    override public void AppendQrCodeWithAbsolutePosition(byte[] data, QrCodeModel model, QrCodeLevel level, int cell, int position)
    {
        // Same ordering: position first, then the QR code bytes.
        AppendAbsolutePosition(position);
        AppendQrCode(data, model, level, cell);
    }
    
    //graphics//
    override internal void AppendBitmap(DitheredBitmap bitmap, int position, bool hasAbsolutePosition, bool compressionFlag)
    {
        // The current _pageMode goes to the encoder, so the same bitmap can encode differently
        // inside and outside page mode.
        RasterEncoder.EncodeBitmapWithHeader(this.CommandBytes, bitmap, position, hasAbsolutePosition, compressionFlag, _pageMode);
    }

    // black mark //
    public override void AppendBlackMark(BlackMarkType type)
    {
        BlackMarkCommands.AppendBlackMarkPlaceholder(this.CommandBytes, type);
    }

    // page mode //
    public override void BeginPageMode(Rectangle rectangle, BitmapConverterRotation rotation)
    {
        PageModeCommands.AppendBeginPageModeLegacy(this.CommandBytes, rectangle, rotation);
        // The flag is set after the begin bytes, so every later AppendBitmap encodes for page mode
        // until the mode is cleared.
        _pageMode = true;
    }

    public override void EndPageMode()
    {
        PageModeEndCommands.AppendEndPageModeLegacy(this.CommandBytes);
        // The flag is cleared together with the end bytes, so bitmaps after this call are encoded
        // for line mode again.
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
        PrintableAreaCommands.AppendPrintableAreaReserved(this.CommandBytes, type);
    }

    // Cjk Unified Ideograph //
    public override void AppendCjkUnifiedIdeographFont(params CjkUnifiedIdeographFont[] param)
    {
        CjkFontCommands.AppendFontNone(this.CommandBytes, param);
    }

    // Hold/Print //
    public override void AppendHoldPrint(HoldPrintType type)
    {
        HoldPrintCommands.AppendHoldPrintReserved4(this.CommandBytes, type);
    }

    // Paper Present Sensor Function //
    public override void AppendPaperPresentStatus(PaperPresentStatusType type)
    {
        PaperPresentStatusCommands.AppendPaperPresentStatusReserved4(this.CommandBytes, type);
    }
    
    // Label //
    public override void AppendLabel(LabelType type)
    {
        LabelCommands.AppendLabelReserved3(this.CommandBytes, type);
    }
}
