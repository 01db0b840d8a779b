/*
 * WriteInitialize and WriteInitializeReset append ESC @, WriteInitializeWithCodePage appends ESC @
 * followed by FS C 1, and WriteInitializeEmpty appends nothing.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class InitializationCommands
{
    public static void WriteInitialize(List<byte> buf, InitializationType type)
    {
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'@' });
    }
    public static void WriteInitializeEmpty(List<byte> buf, InitializationType type)
    {
    }
    public static void WriteInitializeWithCodePage(List<byte> buf, InitializationType type)
    {
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'@', ControlCodes.Fs, (byte)'C', (byte)'1' });
    }
    public static void WriteInitializeReset(List<byte> buf, InitializationType type)
    {
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'@' });
    }
}
