/*
 * Writes the four-byte ESC SYN DC4 command that sets paper-present status mode.
 * AppendPaperPresentStatus and AppendPaperPresentStatusAlternate emit identical bytes because both
 * delegate to AppendPaperPresentStatusCode.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class PaperPresentStatusCommands
{
	public static void AppendPaperPresentStatus(List<byte> list, PaperPresentStatusType type)
	{
		AppendPaperPresentStatusCode(list, type);
	}

	public static void AppendPaperPresentStatusAlternate(List<byte> list, PaperPresentStatusType type)
	{
		AppendPaperPresentStatusCode(list, type);
	}

	public static void AppendPaperPresentStatusReserved1(List<byte> list, PaperPresentStatusType type)
	{
	}

	public static void AppendPaperPresentStatusReserved2(List<byte> list, PaperPresentStatusType type)
	{
	}

	public static void AppendPaperPresentStatusReserved3(List<byte> list, PaperPresentStatusType type)
	{
	}

	public static void AppendPaperPresentStatusReserved4(List<byte> list, PaperPresentStatusType type)
	{
	}

	public static void AppendPaperPresentStatusCode(List<byte> list, PaperPresentStatusType type)
	{
		// Default sends 0xff rather than the next code, 2. A type not in this table throws
		// KeyNotFoundException.
		var typeCodeMap = new Dictionary<PaperPresentStatusType, byte>
		{
			{ PaperPresentStatusType.Invalid, 0x00 },
			{ PaperPresentStatusType.Valid,   0x01 },
			{ PaperPresentStatusType.Default, 0xff }
		};

		list.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Syn, ControlCodes.Dc4, typeCodeMap[type] });
	}
}
