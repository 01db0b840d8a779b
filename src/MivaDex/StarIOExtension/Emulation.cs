/*
 * Printer dialects; CommandBuilderFactory builds for all except StarLine, which throws.
 */
namespace MivaDex.StarIOExtension
{
    public enum Emulation
    {
        StarPRNT,
        StarPRNTL,
        StarLine,
        EscPos,
        EscPosMobile
    }
}
