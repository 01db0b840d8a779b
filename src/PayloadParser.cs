using System;
using MivaDex.StarIOExtension;

public class PayloadParser : DataBlockParser
{
    public PayloadParser() : base() { }

    /// <summary>
    /// Copies the located body into Data; on failure Data keeps its previous value.
    /// </summary>
    public override ParseResult Parse(byte[] buffer, int size)
    {
        ParseResult parseResult = base.Parse(buffer, size);
        if (parseResult != ParseResult.Success) return parseResult;
        // A zero-length body is already an empty Data from the base parse.
        if (Length == 0) return ParseResult.Success;

        byte[] response = new byte[Length];
        Array.Copy(buffer, Offset, response, 0, Length);

        Data = response;

        return ParseResult.Success;
    }
}
