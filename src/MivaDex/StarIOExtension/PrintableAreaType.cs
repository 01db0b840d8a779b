/*
 * Printable area choices for AppendPrintableArea: Standard, then Type1 to Type4.
 */
namespace MivaDex.StarIOExtension
{
    public enum PrintableAreaType
    {
        Standard,
        Type1,
        Type2,
        Type3,
        Type4
    }
}
