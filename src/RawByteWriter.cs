/*
 * Appends caller data to a command buffer unchanged. A null array appends nothing instead of
 * throwing, while a single byte is always added.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class RawByteWriter
{
    public static void AppendByte(List<byte> buf, byte data)
    {
        buf.Add(data);
    }
    public static void AppendBytes(List<byte> buf, byte[] data)
    {
        if (data == null)
        {
            return;
        }
        buf.AddRange(data);
    }
}
