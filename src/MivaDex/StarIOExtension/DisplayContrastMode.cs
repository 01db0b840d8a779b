/*
 * Seven contrast steps for AppendContrastMode, with Standard in the middle.
 */
namespace MivaDex.StarIOExtension
{
    public enum DisplayContrastMode
    {
        Minus3,
        Minus2,
        Minus1,
        Standard,
        Plus1,
        Plus2,
        Plus3
    }
}
