/*
 * Collects raw bytes in call order in a private list and returns a copy through Bytes;
 * AppendQueryCommand adds one fixed four-byte ESC GS sequence, and no bytes are ever removed.
 */
using System.Collections.Generic;
using System.Linq;
using MivaDex.StarIOExtension;

public class ByteCommandBuilder : CommandBuilderBase2
{
    private List<byte> mList;

    public ByteCommandBuilder()
    {
        this.mList = new List<byte>();
    }

    public byte[] Bytes
    {
        get { return this.mList.ToArray(); }
    }

    public void Append(byte data)
    {
        this.mList.Add(data);
    }

    public void Append(byte[] buffer)
    {
        this.mList.AddRange(buffer);
    }

    public void AppendQueryCommand()
    {
        this.Append(new byte[] { ControlCodes.Esc, ControlCodes.Gs, 0x42, 0x33 });
    }
}
