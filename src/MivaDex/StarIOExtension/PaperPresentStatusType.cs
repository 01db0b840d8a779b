/*
 * Choices for AppendPaperPresentStatus, ordered like HoldPrintType: Invalid, Valid, Default.
 */
namespace MivaDex.StarIOExtension
{
    public enum PaperPresentStatusType
    {
        Invalid,
        Valid,
        Default
    }
}
