/*
 * Finds the first ESC RS 0x42 0x41 sequence in the reply buffer, which is the same four bytes that
 * SendCommands sends. It then sets IsConnected from bit 0x02 of the byte that follows.
 */
using MivaDex.StarIOExtension;

public class StatusFlagParser : IPeripheralConnectParser, IPeripheralCommandParser
{
    public StatusFlagParser()
    {
        IsConnected = false;
    }

    public bool IsConnected
    {
        get;
        private set;
    }

    public ParseResult Parse(byte[] buffer, int size)
    {
        if (size < 5) return ParseResult.Invalid;

        int i = 0;

        // The loop bound keeps i + 4 inside size, so the flag byte is always read from within the
        // valid data.
        for (i = 0; i <= size - 5; i++)
        {
            if (buffer[i] == ControlCodes.Esc && buffer[i + 1] == ControlCodes.Rs && buffer[i + 2] == 0x42 && buffer[i + 3] == 0x41)
            {
                byte n = buffer[i + 4];
                // For example, 0x02 sets IsConnected to true and 0x01 sets it to false; when no
                // match is found, IsConnected keeps its last value.
                IsConnected = ((n & 0x02) == 0x02);
                return ParseResult.Success;
            }
        }

        return ParseResult.Invalid;
    }

    public byte[] SendCommands
    {
        get { return new byte[] { ControlCodes.Esc, ControlCodes.Rs, 0x42, 0x41 }; }
    }

    public byte[] ReplyHeader
    {
        get { return null; }
    }
}
