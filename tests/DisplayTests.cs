/*
 * Checks the customer display builder: a run of screen, cursor, code page and character commands,
 * a bitmap sent column by column, and the header that PassThroughCommands adds in front of the
 * commands.
 */
using System.Drawing;
using System.Linq;
using MivaDex.StarIOExtension;
using Xunit;

public class DisplayTests
{
    [Fact]
    public void ComposesDisplayCommands()
    {
        IDisplayCommandBuilder builder = CommandBuilderFactory.CreateDisplayCommandBuilder();
        builder.AppendClearScreen();
        builder.AppendHomePosition();
        builder.AppendSpecifiedPosition(25, 2);
        builder.AppendCursorMode(DisplayCursorMode.Blink);
        builder.AppendContrastMode(DisplayContrastMode.Plus1);
        builder.AppendCodePage(DisplayCodePageType.CP858);
        builder.AppendInternational(DisplayInternationalType.Korea);
        builder.Append((byte)'A');
        builder.AppendCarriageReturn();
        builder.AppendLineFeed();
        builder.AppendUserDefinedCharacter(0x41, 1, new byte[] { 1, 2, 3 });

        // The three pattern bytes given to AppendUserDefinedCharacter are followed by 13 zero
        // bytes, padding the pattern to 16 bytes.
        Assert.Equal("1B 5B 32 4A 1B 5B 48 27 1B 5B 02 3B 01 48 1B 5C 3F 4C 43 01 1B 5C 3F 4C 44 04 03 1B 52 39 1B 52 0D 41 0D 0A "
            + "1B 5C 3F 4C 57 01 3B 41 3B 01 3B 01 02 03 " + string.Join(" ", Enumerable.Repeat("00", 13)),
            Hex.Of(builder.Commands));
    }

    [Fact]
    public void SendsBitmapColumnByColumn()
    {
        // A white 160 x 40 picture with its first column black: a set bit is a white dot.
        Bitmap image = BitmapTests.Draw(160, 40, Color.White, new Rectangle(0, 0, 1, 40));

        IDisplayCommandBuilder builder = CommandBuilderFactory.CreateDisplayCommandBuilder();
        builder.AppendBitmap(image, false);

        // 160 x 40 dots make 800 bytes after the 1B 20 header: the black first column is 40 clear
        // bits, giving the 5 zero bytes, and every other dot is white, giving the 795 FF bytes.
        byte[] expected = new byte[] { 0x1B, 0x20 }.Concat(new byte[5]).Concat(Enumerable.Repeat((byte)0xFF, 795)).ToArray();
        Assert.Equal(Hex.Of(expected), Hex.Of(builder.Commands));
    }

    [Fact]
    public void WrapsCommandsForPassThrough()
    {
        IDisplayCommandBuilder builder = CommandBuilderFactory.CreateDisplayCommandBuilder();
        builder.Append(new byte[300]);

        byte[] wrapped = builder.PassThroughCommands;
        // The 300 appended bytes follow a 6-byte header whose last two bytes, 2C 01, are 300 in
        // little-endian order, so the result is 306 bytes long.
        Assert.Equal("1B 1D 42 40 2C 01", Hex.Of(wrapped.Take(6).ToArray()));
        Assert.Equal(306, wrapped.Length);
    }
}
