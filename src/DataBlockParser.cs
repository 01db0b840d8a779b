using System;
using MivaDex.StarIOExtension;

public class DataBlockParser : CommandParserBase, IPeripheralCommandParser
{
    protected static readonly int HeaderLength = 6;
    private byte[] mResponse;
    private int mCommandResponseStartIndex;
    private int mCommandResponseLength;

    public byte[] Data
    {
        get
        {
            return mResponse;
        }

        protected set
        {
            mResponse = value;
        }
    }

    protected int Offset
    {
        get
        {
            return mCommandResponseStartIndex;
        }

        set
        {
            mCommandResponseStartIndex = value;
        }
    }

    protected int Length
    {
        get
        {
            return mCommandResponseLength;
        }

        set
        {
            mCommandResponseLength = value;
        }
    }

    public DataBlockParser()
    {
        this.Data = new byte[0];
    }

    /// <summary>
    /// Scans for the first ESC GS 'B' '2' header whose declared body fits inside size; a header
    /// whose body runs past size is skipped and the search goes on. The body found is copied into
    /// Data; on failure Data keeps its previous value.
    /// </summary>
    public virtual ParseResult Parse(byte[] buffer, int size)
    {
        if (size < HeaderLength) return ParseResult.Invalid;

        // Upper bound keeps the six header bytes in range; for size 6 only i = 0 is tested.
        for (int i = 0; i <= size - HeaderLength; i++)
        {
            if (buffer[i] == ControlCodes.Esc && buffer[i + 1] == ControlCodes.Gs && buffer[i + 2] == 0x42 && buffer[i + 3] == 0x32)
            {
                // Body length is little-endian: bytes 0x10 0x01 give 16 + 1 * 256 = 272.
                int length = (buffer[i + 4] & 0xff) + ((buffer[i + 5] & 0xff) * 0x100);
                if (i + HeaderLength + length <= size)
                {
                    // Offset points past the header, at the first body byte.
                    Offset = i + HeaderLength;
                    Length = length;
                    Data = new byte[length];
                    Array.Copy(buffer, Offset, Data, 0, length);
                    return ParseResult.Success;
                }
            }
        }

        return ParseResult.Invalid;
    }

    public virtual byte[] SendCommands
    {
        get
        {
            return new byte[] {
                ControlCodes.Esc,
                ControlCodes.Gs,
                0x42,
                0x32
            };
        }
    }

    public virtual byte[] ReplyHeader
    {
        // No reply header is used; matching is done inside Parse.
        get { return null; }
    }
}
