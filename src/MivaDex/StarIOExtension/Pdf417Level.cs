/*
 * Nine error correction levels, ECC0 to ECC8, mapped one-to-one onto ZXing's PDF417 levels.
 */
namespace MivaDex.StarIOExtension
{
    public enum Pdf417Level
    {
        ECC0,
        ECC1,
        ECC2,
        ECC3,
        ECC4,
        ECC5,
        ECC6,
        ECC7,
        ECC8
    }
}
