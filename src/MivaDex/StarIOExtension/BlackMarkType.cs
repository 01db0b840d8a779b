/*
 * Choices for ICommandBuilder.AppendBlackMark; Invalid is the zero default value.
 */
namespace MivaDex.StarIOExtension
{
    public enum BlackMarkType
    {
        Invalid,
        Valid,
        ValidWithDetection
    }
}
