/*
 * Runs the same calls through the builders of the three dialects and compares each result with
 * that dialect's expected hex. The cases are a receipt from BeginDocument to EndDocument, text
 * formatting, unit feed and top margin, Denmark selection, drawer and buzzer pulses, and printer
 * settings. A final check makes sure the factory refuses StarLine. An empty expected string means
 * the dialect writes no bytes for those calls, because Hex.Of turns an empty array into an empty
 * string.
 */
using System;
using MivaDex.StarIOExtension;
using Xunit;

/// <summary>
/// The text, settings and peripheral writers of the three dialects, through the factory.
/// </summary>
public class PrinterBuilderTests
{
    [Theory]
    [InlineData(Emulation.StarPRNT, "1B 40 48 69 1B 45 42 1B 46 1B 1D 61 31 43 1B 1D 61 30 1B 57 01 1B 68 01 57 1B 57 00 1B 68 00 0A 0A 1B 64 33")]
    [InlineData(Emulation.EscPos, "1B 40 1D 50 B4 B4 1C 43 31 48 69 1B 45 01 42 1B 45 00 1B 61 31 43 1B 61 30 1D 21 11 57 1D 21 00 0A 0A 1D 56 42 00")]
    [InlineData(Emulation.EscPosMobile, "1B 40 48 69 1B 45 01 42 1B 45 00 1B 61 31 43 1B 61 30 1D 21 11 57 1D 21 00 0A 0A 0A 0A 0A 1B 7A 1B 79")]
    public void ComposesReceipt(Emulation emulation, string expected)
    {
        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(emulation);
        builder.BeginDocument();
        builder.Append(Hex.Bytes("Hi"));
        builder.AppendEmphasis(Hex.Bytes("B"));
        builder.AppendAlignment(Hex.Bytes("C"), AlignmentPosition.Center);
        builder.AppendMultiple(Hex.Bytes("W"), 2, 2);
        builder.AppendLineFeed();
        builder.AppendCutPaper(CutPaperAction.PartialCutWithFeed);
        builder.EndDocument();

        // In every expectation, the texts B, C and W each sit between an opening command and a
        // closing command, so each setting covers only its own text.
        Assert.Equal(expected, Hex.Of(builder.Commands));
    }

    [Theory]
    [InlineData(Emulation.StarPRNT, "1B 40 1B 1E 46 01 1B 1D 74 20 1B 52 02 1B 20 03 1B 73 00 06 1B 74 00 03 1B 7A 31 1B 34 49 1B 35 1B 57 02 1B 68 00 57 1B 57 00 1B 68 00 1B 57 00 1B 68 01 48 1B 57 00 1B 68 00 1B 1D 41 40 02 50 1B 44 01 05 FF 00 1B 1D 28 4C 06 00 30 45 34 32 01 02 1B 61 03")]
    [InlineData(Emulation.EscPos, "1B 40 1C 43 31 1B 4D 01 1B 74 10 1B 52 02 1B 20 03 1C 53 00 06 1B 33 1E 1D 42 01 49 1D 42 00 1D 21 20 57 1D 21 00 1D 21 01 48 1D 21 00 1B 24 40 02 50 1B 44 01 05 FF 00 1C 70 2A 32 1B 64 03")]
    [InlineData(Emulation.EscPosMobile, "1B 40 1B 74 11 1B 52 02 1B 20 03 1C 53 00 06 1B 33 1E 1D 42 01 49 1D 42 00 1D 21 20 57 1D 21 00 1D 21 01 48 1D 21 00 1B 24 40 02 50 1B 66 29 0A 1B 64 03")]
    public void WritesTextFormatting(Emulation emulation, string expected)
    {
        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(emulation);
        builder.AppendInitialization(InitializationType.Command);
        builder.AppendFontStyle(FontStyleType.B);
        builder.AppendCodePage(CodePageType.CP1252);
        builder.AppendInternational(InternationalType.Germany);
        builder.AppendCharacterSpace(3);
        builder.AppendLineSpace(30);
        builder.AppendInvert(Hex.Bytes("I"));
        builder.AppendMultipleWidth(Hex.Bytes("W"), 3);
        builder.AppendMultipleHeight(Hex.Bytes("H"), 2);
        // 576 is 0x0240, which appears as 40 02 after the position command in each dialect.
        builder.AppendAbsolutePosition(Hex.Bytes("P"), 576);
        // The list 0, 300, 5, 5 is neither sorted nor free of duplicates, and each dialect's
        // expected bytes record what that dialect writes for such a list.
        builder.AppendHorizontalTabPosition(new[] { 0, 300, 5, 5 });
        builder.AppendLogo(LogoSize.DoubleHeight, 42);
        builder.AppendLineFeed(3);

        Assert.Equal(expected, Hex.Of(builder.Commands));
    }

    [Theory]
    [InlineData(Emulation.StarPRNT, "1B 49 FF 1B 2D 01 55 1B 2D 00 1B 1E 54 FF")]
    [InlineData(Emulation.EscPos, "1B 4A FF 1B 2D 01 55 1B 2D 00")]
    [InlineData(Emulation.EscPosMobile, "1B 4A FF 1B 2D 01 55 1B 2D 00")]
    public void WritesUnitFeedUnderlineAndTopMargin(Emulation emulation, string expected)
    {
        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(emulation);
        // 300 does not fit in a byte, and each dialect's expected output has FF after the feed
        // command. Only StarPRNT writes anything for the 300 top margin, again as FF.
        builder.AppendUnitFeed(300);
        builder.AppendUnderLine(Hex.Bytes("U"));
        builder.AppendTopMargin(300);

        Assert.Equal(expected, Hex.Of(builder.Commands));
    }

    [Theory]
    [InlineData(Emulation.StarPRNT, "1B 52 04")]
    [InlineData(Emulation.EscPos, "1B 52 04")]
    [InlineData(Emulation.EscPosMobile, "1B 52 04")]
    public void SelectsDenmarkInEveryDialect(Emulation emulation, string expected)
    {
        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(emulation);
        builder.AppendInternational(InternationalType.Denmark);

        // All three dialects expect the same three bytes for Denmark.
        Assert.Equal(expected, Hex.Of(builder.Commands));
    }

    [Theory]
    [InlineData(Emulation.StarPRNT, "1B 07 14 14 07 1B 07 7F 7F 1A 1B 1D 19 11 31 0A 0A 1B 1D 19 12 31 01 00")]
    [InlineData(Emulation.EscPos, "1B 70 30 64 64 1B 70 31 FF FF 1B 1D 19 11 31 0A 0A 1B 1D 19 12 31 01 00")]
    [InlineData(Emulation.EscPosMobile, "")]
    public void PulsesDrawerAndBuzzer(Emulation emulation, string expected)
    {
        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(emulation);
        builder.AppendPeripheral(PeripheralChannel.No1);
        // The 5000 pulse on channel 2 comes out as 7F 7F in StarPRNT and FF FF in EscPos, while
        // the sound bytes are the same in both. The mobile dialect writes nothing for any of the
        // three calls.
        builder.AppendPeripheral(PeripheralChannel.No2, 5000);
        builder.AppendSound(SoundChannel.No1);

        Assert.Equal(expected, Hex.Of(builder.Commands));
    }

    [Theory]
    [InlineData(Emulation.StarPRNT, "1B 1E 7A 01 1B 1E 6D 01 00 1B 1E 41 02 1B 1D 29 55 05 00 41 04 01 00 00 1B 16 13 FF 1B 16 14 01 1B 1E 78 02")]
    [InlineData(Emulation.EscPos, "1B 1E 6D 31 1B 1E 41 02")]
    [InlineData(Emulation.EscPosMobile, "")]
    public void WritesPrinterSettings(Emulation emulation, string expected)
    {
        ICommandBuilder builder = CommandBuilderFactory.CreateCommandBuilder(emulation);
        builder.AppendBlackMark(BlackMarkType.Valid);
        builder.AppendPrintableArea(PrintableAreaType.Type2);
        builder.AppendCjkUnifiedIdeographFont(CjkUnifiedIdeographFont.Hangul, CjkUnifiedIdeographFont.Japanese, CjkUnifiedIdeographFont.Hangul);
        builder.AppendHoldPrint(HoldPrintType.Default);
        builder.AppendPaperPresentStatus(PaperPresentStatusType.Valid);
        builder.AppendLabel(LabelType.ValidWithDetection);

        // StarPRNT writes the longest sequence, EscPos writes only eight bytes, and the mobile
        // dialect writes none.
        Assert.Equal(expected, Hex.Of(builder.Commands));
    }

    [Fact]
    public void RefusesStarLine()
    {
        // The factory throws for StarLine instead of returning a builder.
        Assert.Throws<ArgumentOutOfRangeException>(() => CommandBuilderFactory.CreateCommandBuilder(Emulation.StarLine));
    }
}
