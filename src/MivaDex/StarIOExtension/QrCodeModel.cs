/*
 * QR models; BarcodeDataConverter draws a Model 2 symbol for either one.
 */
namespace MivaDex.StarIOExtension
{
    public enum QrCodeModel
    {
        No1,
        No2
    }
}
