/*
 * Feeds hand-built reply buffers to the peripheral reply parsers and checks ParseResult,
 * IsConnected and the extracted data. It also checks the query bytes that ByteCommandBuilder
 * writes. Each parser receives a byte count along with the buffer, and some replies carry extra
 * bytes before the header.
 */
using MivaDex.StarIOExtension;
using Xunit;

public class PeripheralReplyTests
{
    [Fact]
    public void ParsesConnectionReplies()
    {
        IPeripheralConnectParser connection = new ConnectionStatusParser();
        // The header 1B 1E 42 31 is found after two leading bytes, and the byte after it sets
        // IsConnected: true for 03 and false for 01 here. A reply that stops at the header is
        // Invalid.
        Assert.Equal(ParseResult.Success, connection.Parse(new byte[] { 0x00, 0x41, 0x1B, 0x1E, 0x42, 0x31, 0x03 }, 7));
        Assert.True(connection.IsConnected);
        Assert.Equal(ParseResult.Success, connection.Parse(new byte[] { 0x00, 0x1B, 0x1E, 0x42, 0x31, 0x01 }, 6));
        Assert.False(connection.IsConnected);
        Assert.Equal(ParseResult.Invalid, connection.Parse(new byte[] { 0x1B, 0x1E, 0x42, 0x31 }, 4));
        Assert.Equal("1B 1E 42 31", Hex.Of(connection.SendCommands));

        IPeripheralConnectParser status = new StatusFlagParser();
        Assert.Equal(ParseResult.Success, status.Parse(new byte[] { 0x7F, 0x1B, 0x1E, 0x42, 0x41, 0x02 }, 6));
        Assert.True(status.IsConnected);
        // StatusFlagParser matches 1B 1E 42 41, so the ConnectionStatusParser header is rejected.
        Assert.Equal(ParseResult.Invalid, status.Parse(new byte[] { 0x1B, 0x1E, 0x42, 0x31, 0x02 }, 5));
    }

    [Theory]
    [InlineData("Mdl=MCS10", true)]
    [InlineData("Mdl=SCD222", false)]
    public void ParsesModelName(string text, bool connected)
    {
        byte[] reply = new byte[] { 0x00, 0x1B, 0x1D, 0x29, 0x49, 0x03, 0x00, 0x34, (byte)text.Length, 0x00 };
        reply = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(reply, Hex.Bytes(text)));

        ModelNameParser parser = new ModelNameParser();
        Assert.Equal(ParseResult.Success, parser.Parse(reply, reply.Length));
        Assert.Equal(connected, parser.IsConnected);
        // Passing one byte fewer than the reply holds drops the last character of the name, which
        // makes the parse Invalid.
        Assert.Equal(ParseResult.Invalid, new ModelNameParser().Parse(reply, reply.Length - 1));
    }

    [Fact]
    public void HandsOverDataBlockPayload()
    {
        PayloadParser parser = new PayloadParser();
        // 03 00 is a little-endian length of 3: the parser skips the leading 55, returns 41 42 43
        // and ignores the trailing 99.
        Assert.Equal(ParseResult.Success, parser.Parse(new byte[] { 0x55, 0x1B, 0x1D, 0x42, 0x32, 0x03, 0x00, 0x41, 0x42, 0x43, 0x99 }, 11));
        Assert.Equal("41 42 43", Hex.Of(parser.Data));

        DataBlockParser block = new DataBlockParser();
        Assert.Equal(ParseResult.Success, block.Parse(new byte[] { 0x1B, 0x1D, 0x42, 0x32, 0x02, 0x00, 0x44, 0x45 }, 8));
        Assert.Equal("44 45", Hex.Of(block.Data));

        // The length 05 00 asks for five bytes but only two follow, so the parse is Invalid and
        // Data keeps the earlier payload.
        Assert.Equal(ParseResult.Invalid, parser.Parse(new byte[] { 0x1B, 0x1D, 0x42, 0x32, 0x05, 0x00, 0x58, 0x59 }, 8));
        Assert.Equal("41 42 43", Hex.Of(parser.Data));
    }

    [Fact]
    public void BuildsQueryCommand()
    {
        ByteCommandBuilder builder = new ByteCommandBuilder();
        builder.AppendQueryCommand();
        Assert.Equal("1B 1D 42 33", Hex.Of(builder.Bytes));
    }
}
