/*
 * Horizontal placement for the alignment, symbol and bitmap append methods.
 */
namespace MivaDex.StarIOExtension
{
    public enum AlignmentPosition
    {
        Left,
        Center,
        Right
    }
}
