/*
 * Choices for ICommandBuilder.AppendHoldPrint; Invalid is the zero default value.
 */
namespace MivaDex.StarIOExtension
{
    public enum HoldPrintType
    {
        Invalid,
        Valid,
        Default
    }
}
