namespace MivaDex.StarIOExtension
{
    /// <summary>
    /// Sends SendCommands to a peripheral and reads its reply back through Parse.
    /// </summary>
    public interface IPeripheralCommandParser
    {
        byte[] SendCommands { get; }
        byte[] ReplyHeader { get; }

        ParseResult Parse(byte[] buffer, int size);
    }
}
