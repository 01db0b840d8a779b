/*
 * Recognises the reply to its own SendCommands, whose first seven bytes the reply repeats. It
 * reads the length-prefixed ASCII text that follows and sets IsConnected according to whether that
 * text contains Mdl=MCS10.
 */
using System;
using System.Linq;
using System.Text;
using MivaDex.StarIOExtension;

public class ModelNameParser : IPeripheralConnectParser, IPeripheralCommandParser
{
	private static readonly string mMdlNameLabel = "Mdl=";
	private static readonly string mMdlCodeMcs10 = "MCS10";
	private bool mIsConnected;

	public ParseResult Parse(byte[] buffer, int size)
	{
		if (size < 10)
		{
			return ParseResult.Invalid;
		}

		int i = 0;
		for (i = 0; i <= size - 10; i++)
		{
			if (buffer[i] == ControlCodes.Esc && buffer[i + 1] == ControlCodes.Gs && buffer[i + 2] == 0x29 && buffer[i + 3] == 0x49 &&
				buffer[i + 4] == 0x03 && buffer[i + 5] == 0x00 && buffer[i + 6] == 0x34)
			{
				// The length is a two-byte little-endian value. If the body runs past size, the
				// whole parse fails at once rather than going on to try later matches.
				int length = buffer[i + 7] + buffer[i + 8] * 256;
				if (size < i + 9 + length)
				{
					return ParseResult.Invalid;
				}

				// On Success, IsConnected is always overwritten; on Invalid, it keeps its previous
				// value.
				string reply = Encoding.ASCII.GetString(buffer.Skip(i + 9).Take(length).ToArray());
				if (reply.Contains(ModelNameParser.mMdlNameLabel + ModelNameParser.mMdlCodeMcs10))
				{
					this.IsConnected = true;
				}
				else
				{
					this.IsConnected = false;
				}
				return ParseResult.Success;
			}
		}
		return ParseResult.Invalid;
	}

	public bool IsConnected
	{
		get
		{
			return mIsConnected;
		}

		internal set
		{
			mIsConnected = value;
		}
	}

	public byte[] SendCommands
	{
		get { return new byte[] { ControlCodes.Esc, ControlCodes.Gs, 0x29, 0x49, 0x03, 0x00, (byte)'4', 0x00, 0x00 }; }
	}

	public byte[] ReplyHeader
	{
		get { return null; }
	}
}
