/*
 * Turns high-level print calls into a byte command stream by handing each call to a command writer
 * that appends to the inherited CommandBytes buffer. A document opens with BeginDocument, which
 * writes the initialize commands, and closes with EndDocument. The only state kept here is whether
 * page mode is active: BeginPageMode sets it; EndPageMode, BeginDocument and AppendInitialization
 * clear it; AppendBitmap reads it to choose the raster encoding. The WithAbsolutePosition variants
 * write a position command immediately before the symbol.
 */
using System.Drawing;
using MivaDex.StarIOExtension;

internal class StarCommandBuilder : CommandBuilderBase
{
    /// <summary>
    /// Tracks only changes made through this class's methods; page-mode commands written with the
    /// raw Append overloads do not update it, so AppendBitmap keeps choosing by the last tracked
    /// state.
    /// </summary>
    private bool IsPageMode;

    public override void BeginDocument()
    {
        DocumentStartCommands.WriteInitialize(this.CommandBytes);
        // A new document starts outside page mode regardless of how the previous one ended.
        this.IsPageMode = false;
    }

    public override void EndDocument()
    {
        DocumentEndCommands.WriteEmptyStart(this.CommandBytes);
    }

    public override void AppendInitialization(InitializationType initializeType)
    {
        InitializationCommands.WriteInitialize(this.CommandBytes, initializeType);
        // The flag is cleared here as well, so bitmaps after an initialization use the packed
        // encoder until BeginPageMode is called again.
        this.IsPageMode = false;
    }

    public override void Append(byte data)
    {
        RawByteWriter.AppendByte(this.CommandBytes, data);
    }

    /// <summary>
    /// Bytes are written verbatim with no state tracking; see IsPageMode.
    /// </summary>
    public override void Append(byte[] data)
    {
        RawByteWriter.AppendBytes(this.CommandBytes, data);
    }

    public override void AppendFontStyle(FontStyleType styleType)
    {
        FontStyleCommands.WriteFontSelect(this.CommandBytes, styleType);
    }

    public override void AppendCodePage(CodePageType codePageType)
    {
        CodePageCommands.AppendGsCodePage(this.CommandBytes, codePageType);
    }

    public override void AppendInternational(InternationalType internationalType)
    {
        InternationalCharacterCommands.AppendInternationalType(this.CommandBytes, internationalType);
    }

    public override void AppendLineFeed()
    {
        LineFeedCommands.WriteLineFeed(this.CommandBytes);
    }

    public override void AppendLineFeed(int n)
    {
        LineFeedCommands.WriteLineFeedCount(this.CommandBytes, n);
    }

    public override void AppendUnitFeed(int n)
    {
        UnitFeedWriter.AppendUnitFeed(this.CommandBytes, n);
    }

    public override void AppendCharacterSpace(int n)
    {
        CharacterSpacingCommands.AppendCharacterSpacing(this.CommandBytes, n);
    }

    public override void AppendLineSpace(int n)
    {
        LineSpacingCommands.WriteLineSpaceSelect(this.CommandBytes, n);
    }

    public override void AppendEmphasis(bool emphasis)
    {
        EmphasisCommands.WriteEmphasisFlag(this.CommandBytes, emphasis);
    }

    public override void AppendInvert(bool invert)
    {
        InvertCommands.WriteInvertFlag(this.CommandBytes, invert);
    }

    public override void AppendMultiple(int width, int height)
    {
        MagnificationCommands.WriteMultipleMagnification(this.CommandBytes, width, height);
    }

    public override void AppendUnderLine(bool underLine)
    {
        UnderlineWriter.AppendUnderLine(this.CommandBytes, underLine);
    }

    public override void AppendLogo(LogoSize size, int number)
    {
        // number is passed straight to the writer with no range check here.
        LogoCommands.WriteLogoByKeyCode(this.CommandBytes, size, number);
    }

    public override void AppendAbsolutePosition(int position)
    {
        AbsolutePositionCommands.AppendAbsolutePosition(this.CommandBytes, position);
    }

    public override void AppendAlignment(AlignmentPosition alignment)
    {
        AlignmentCommands.AppendAlignment(this.CommandBytes, alignment);
    }

    public override void AppendHorizontalTabPosition(int[] position)
    {
        TabPositionCommands.AppendTabPositions(this.CommandBytes, position);
    }

    public override void AppendCutPaper(CutPaperAction action)
    {
        CutPaperCommands.WriteStandardCut(this.CommandBytes, action);
    }

    public override void AppendPeripheral(PeripheralChannel channel, int msec)
    {
        PeripheralCommands.AppendPeripheralPulse(this.CommandBytes, channel, msec);
    }

    public override void AppendSound(SoundChannel channel, int repeat, int pitch, int time)
    {
        SoundCommands.AppendSoundPlayback(this.CommandBytes, channel, repeat, pitch, time);
    }

    public override void AppendBarcode(byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri)
    {
        BarcodeCommands.AppendBarcode(this.CommandBytes, data, symbology, width, height, hri);
    }

    public override void AppendBarcodeWithAbsolutePosition(byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri, int position)
    {
        // The position command must come first so the barcode command follows it; swapping the
        // calls would write the barcode before the position is set.
        this.AppendAbsolutePosition(position);
        this.AppendBarcode(data, symbology, width, height, hri);
    }

    public override void AppendPdf417(byte[] data, int column, int line, Pdf417Level level, int moduleWidth, int aspectRatio)
    {
        Pdf417Commands.AppendPdf417Standard(this.CommandBytes, data, column, line, level, moduleWidth, aspectRatio);
    }

    public override void AppendPdf417WithAbsolutePosition(byte[] data, int column, int line, Pdf417Level level, int moduleWidth, int aspectRatio, int position)
    {
        // Same ordering as the barcode variant: the position command, then the PDF417 command.
        this.AppendAbsolutePosition(position);
        this.AppendPdf417(data, column, line, level, moduleWidth, aspectRatio);
    }

    public override void AppendQrCode(byte[] data, QrCodeModel model, QrCodeLevel level, int cell)
    {
        QrCodeCommands.AppendQrCodeStandard(this.CommandBytes, data, model, level, cell);
    }

    public override void AppendQrCodeWithAbsolutePosition(byte[] data, QrCodeModel model, QrCodeLevel level, int cell, int position)
    {
        this.AppendAbsolutePosition(position);
        this.AppendQrCode(data, model, level, cell);
    }

    internal override void AppendBitmap(DitheredBitmap bitmap, int position, bool hasAbsolutePosition, bool compressionFlag)
    {
        // Outside page mode the bitmap goes through EncodeBitmapPacked, inside it through
        // EncodeBitmapColumns24; position, the absolute-position flag and the compression flag
        // pass through unchanged in both cases.
        if (!IsPageMode)
        {
            RasterEncoder.EncodeBitmapPacked(this.CommandBytes, bitmap, position, hasAbsolutePosition, compressionFlag);
        }
        else
        {
            RasterEncoder.EncodeBitmapColumns24(this.CommandBytes, bitmap, position, hasAbsolutePosition, compressionFlag);
        }
    }

    public override void AppendBlackMark(BlackMarkType type)
    {
        BlackMarkCommands.AppendBlackMarkSettings(this.CommandBytes, type);
    }

    public override void BeginPageMode(Rectangle area, BitmapConverterRotation rotation)
    {
        PageModeCommands.AppendBeginPageMode(this.CommandBytes, area, rotation);
        // The flag is set after the begin command is written, so any bitmap appended before
        // EndPageMode uses the page-mode encoder.
        this.IsPageMode = true;
    }

    public override void EndPageMode()
    {
        PageModeEndCommands.AppendEndPageMode(this.CommandBytes);
        // Cleared so later bitmaps return to the packed encoder.
        this.IsPageMode = false;
    }

    public override void AppendPageModeVerticalAbsolutePosition(int position)
    {
        // Uses PositionCommands, a different writer from the AbsolutePositionCommands behind
        // AppendAbsolutePosition.
        PositionCommands.AppendAbsolutePosition(this.CommandBytes, position);
    }

    public override void AppendPageModeRotation(BitmapConverterRotation rotation)
    {
        RotationCommands.AppendRotationSetting(this.CommandBytes, rotation);
    }

    public override void AppendTopMargin(int n)
    {
        TopMarginWriter.AppendTopMargin(this.CommandBytes, n);
    }

    public override void AppendPrintableArea(PrintableAreaType type)
    {
        PrintableAreaCommands.AppendPrintableArea(this.CommandBytes, type);
    }

    /// <summary>
    /// params lets callers pass fonts one by one or as an array; the writer receives them in the
    /// order given.
    /// </summary>
    public override void AppendCjkUnifiedIdeographFont(params CjkUnifiedIdeographFont[] fonts)
    {
        CjkFontCommands.AppendFontSelection(this.CommandBytes, fonts);
    }

    public override void AppendHoldPrint(HoldPrintType type)
    {
        HoldPrintCommands.AppendHoldPrintDefault(this.CommandBytes, type);
    }

    public override void AppendPaperPresentStatus(PaperPresentStatusType type)
    {
        PaperPresentStatusCommands.AppendPaperPresentStatus(this.CommandBytes, type);
    }

    /// <summary>
    /// Like the other setting methods from AppendBlackMark on, this writes its command and leaves
    /// IsPageMode untouched.
    /// </summary>
    public override void AppendLabel(LabelType type)
    {
        LabelCommands.AppendLabelType(this.CommandBytes, type);
    }
}
