/*
 * QR error correction levels, mapped directly onto ZXing's levels L to H.
 */
namespace MivaDex.StarIOExtension
{
    public enum QrCodeLevel
    {
        L,
        M,
        Q,
        H
    }
}
