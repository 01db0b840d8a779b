/*
 * The two font choices ICommandBuilder.AppendFontStyle takes; A is the zero default.
 */
namespace MivaDex.StarIOExtension
{
    public enum FontStyleType
    {
        A,
        B
    }
}
