/*
 * Cursor states for IDisplayCommandBuilder.AppendCursorMode: Off, Blink or On.
 */
namespace MivaDex.StarIOExtension
{
    public enum DisplayCursorMode
    {
        Off,
        Blink,
        On
    }
}
