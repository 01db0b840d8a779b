/*
 * Writes the four-byte ESC RS 'x' command that sets label mode, choosing the final byte with a
 * switch rather than a lookup table.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class LabelCommands
{
	public static void AppendLabelTypeNone(List<byte> list, LabelType type)
	{
	}

	public static void AppendLabelType(List<byte> list, LabelType type)
	{
		switch (type)
		{
			case LabelType.Valid:
				list.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, (byte)'x', 0x01 });
				break;

			case LabelType.ValidWithDetection:
				list.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, (byte)'x', 0x02 });
				break;

			// Invalid shares the default branch, so any unlisted value sends 0x00, the same byte
			// as Invalid, instead of throwing.
			case LabelType.Invalid:
			default:
				list.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, (byte)'x', 0x00 });
				break;
		}
	}

	public static void AppendLabelReserved1(List<byte> list, LabelType type)
	{
	}

	public static void AppendLabelReserved2(List<byte> list, LabelType type)
	{
	}

	public static void AppendLabelReserved3(List<byte> list, LabelType type)
	{
	}
}
