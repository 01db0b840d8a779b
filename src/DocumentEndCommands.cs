/*
 * WriteEmptyStart and WriteEmptyEnd append nothing, while WriteRasterEnd appends the four bytes
 * ESC * r B.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class DocumentEndCommands
{
    public static void WriteEmptyStart(List<byte> buf)
    {
    }
    public static void WriteRasterEnd(List<byte> buf)
    {
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'*', (byte)'r', (byte)'B' });
    }
    public static void WriteEmptyEnd(List<byte> buf)
    {
    }
}
