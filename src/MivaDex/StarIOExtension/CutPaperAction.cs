/*
 * Cut choices for AppendCutPaper; the example receipt ends with PartialCutWithFeed.
 */
namespace MivaDex.StarIOExtension
{
    public enum CutPaperAction
    {
        FullCut,
        PartialCut,
        FullCutWithFeed,
        PartialCutWithFeed,
        TearOff
    }
}
