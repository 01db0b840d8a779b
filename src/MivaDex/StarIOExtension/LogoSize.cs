/*
 * Logo sizes for AppendLogo: the four combinations of double width and double height.
 */
namespace MivaDex.StarIOExtension
{
    public enum LogoSize
    {
        Normal,
        DoubleWidth,
        DoubleHeight,
        DoubleWidthDoubleHeight
    }
}
