/*
 * Static writers for the fixed byte sequences that open a document or reset the printer, each
 * appending to the caller's buffer without reading it. WriteInitialize and WriteReset emit the
 * same two bytes, ESC @. WriteDocumentStart follows ESC @ with GS P and two fixed bytes, then FS C
 * 1. WriteRasterStart emits three ESC * r commands.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class DocumentStartCommands
{
    public static void WriteInitialize(List<byte> buf)
    {
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'@' });
    }
    public static void WriteRasterStart(List<byte> buf)
    {
        // ESC * r A, then ESC * r P and ESC * r E, each carrying an ASCII digit and a NUL
        // terminator.
        buf.AddRange(new byte[] {
            ControlCodes.Esc, (byte)'*', (byte)'r', (byte)'A',
            ControlCodes.Esc, (byte)'*', (byte)'r', (byte)'P', (byte)'0', ControlCodes.Nul,
            ControlCodes.Esc, (byte)'*', (byte)'r', (byte)'E', (byte)'1', ControlCodes.Nul });
    }
    public static void WriteDocumentStart(List<byte> buf)
    {
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'@' });
        buf.AddRange(new byte[] { ControlCodes.Gs, (byte)'P', 180, 180 });
        buf.AddRange(new byte[] { ControlCodes.Fs, (byte)'C', (byte)'1' });
    }
    public static void WriteReset(List<byte> buf)
    {
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'@' });
    }
}
