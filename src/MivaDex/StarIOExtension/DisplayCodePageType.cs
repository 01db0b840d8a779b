/*
 * Display character tables for AppendCodePage; the last four members share
 * CjkUnifiedIdeographFont's names.
 */
namespace MivaDex.StarIOExtension
{
    public enum DisplayCodePageType
    {
        CP437,
        Katakana,
        CP850,
        CP860,
        CP863,
        CP865,
        CP1252,
        CP866,
        CP852,
        CP858,
        Japanese,
        SimplifiedChinese,
        TraditionalChinese,
        Hangul
    }
}
