/*
 * Declares the customer display command set. Text, cursor moves, bitmaps, character tables, screen
 * control and user-defined glyphs accumulate in order, and the caller reads back either the raw
 * bytes or the wrapped form. CommandBuilderFactory.CreateDisplayCommandBuilder hands one out.
 */
using System.Drawing;

namespace MivaDex.StarIOExtension
{
    /// <summary>
    /// Customer display commands; PassThroughCommands wraps them for sending through the printer.
    /// </summary>
    public interface IDisplayCommandBuilder
    {
        byte[] Commands { get; }
        byte[] PassThroughCommands { get; }

        void Append(byte data);
        void Append(byte[] buffer);
        void AppendBackSpace();
        void AppendHorizontalTab();
        void AppendLineFeed();
        void AppendCarriageReturn();
        void AppendBitmap(Bitmap bitmap, bool diffusion);
        /// <summary>
        /// Takes DisplayInternationalType, which has no Ireland, India or Legal, unlike the
        /// printer's InternationalType.
        /// </summary>
        void AppendInternational(DisplayInternationalType international);
        void AppendCodePage(DisplayCodePageType codePageType);
        void AppendDeleteToEndOfLine();
        void AppendClearScreen();
        void AppendHomePosition();
        void AppendTurnOn(bool on);
        void AppendSpecifiedPosition(int x, int y);
        void AppendCursorMode(DisplayCursorMode cursorMode);
        void AppendContrastMode(DisplayContrastMode contrastMode);
        void AppendUserDefinedCharacter(int ascii, int cgtable, byte[] graphicImage);
        void AppendUserDefinedDbcsCharacter(int code, int cgtable, byte[] graphicImage);
    }
}
