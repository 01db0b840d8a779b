/*
 * Nine modes and nine extended modes; the barcode appends and BarcodeBase's module width lookups
 * each take one.
 */
namespace MivaDex.StarIOExtension
{
    public enum BarcodeWidth
    {
        Mode1,
        Mode2,
        Mode3,
        Mode4,
        Mode5,
        Mode6,
        Mode7,
        Mode8,
        Mode9,
        ExtMode1,
        ExtMode2,
        ExtMode3,
        ExtMode4,
        ExtMode5,
        ExtMode6,
        ExtMode7,
        ExtMode8,
        ExtMode9
    }
}
