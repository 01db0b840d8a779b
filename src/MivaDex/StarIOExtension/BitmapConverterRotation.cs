/*
 * Rotations for bitmap appends, page mode and BarcodeBase's dithered HRI image.
 */
namespace MivaDex.StarIOExtension
{
    public enum BitmapConverterRotation
    {
        Normal,
        Left90,
        Rotate180,
        Right90
    }
}
