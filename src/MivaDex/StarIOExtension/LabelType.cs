/*
 * Choices for ICommandBuilder.AppendLabel, ordered like BlackMarkType's three members.
 */
namespace MivaDex.StarIOExtension
{
    public enum LabelType
    {
        Invalid,
        Valid,
        ValidWithDetection
    }
}
