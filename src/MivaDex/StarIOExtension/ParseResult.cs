/*
 * Result of IPeripheralCommandParser.Parse; Invalid is the zero default.
 */
namespace MivaDex.StarIOExtension
{
    public enum ParseResult
    {
        Invalid,
        Success
    }
}
