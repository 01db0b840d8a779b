/*
 * Fonts for AppendCjkUnifiedIdeographFont, which takes any number as a params array.
 */
namespace MivaDex.StarIOExtension
{
    public enum CjkUnifiedIdeographFont
    {
        Japanese,
        SimplifiedChinese,
        TraditionalChinese,
        Hangul
    }
}
