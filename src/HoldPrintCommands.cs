/*
 * Writes the four-byte ESC SYN DC3 command that sets hold-print mode. AppendHoldPrintDefault and
 * AppendHoldPrintAlternate emit identical bytes because both delegate to AppendHoldPrintType.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class HoldPrintCommands
{
	public static void AppendHoldPrintDefault(List<byte> list, HoldPrintType type)
	{
		AppendHoldPrintType(list, type);
	}

	public static void AppendHoldPrintAlternate(List<byte> list, HoldPrintType type)
	{
		AppendHoldPrintType(list, type);
	}

	public static void AppendHoldPrintReserved1(List<byte> list, HoldPrintType type)
	{
	}

	public static void AppendHoldPrintReserved2(List<byte> list, HoldPrintType type)
	{
	}

	public static void AppendHoldPrintReserved3(List<byte> list, HoldPrintType type)
	{
	}

	public static void AppendHoldPrintReserved4(List<byte> list, HoldPrintType type)
	{
	}

	public static void AppendHoldPrintType(List<byte> list, HoldPrintType type)
	{
		// Default maps to 0xff rather than the next code, 2. A type missing from this table makes
		// the indexer throw KeyNotFoundException.
		var typeCodeMap = new Dictionary<HoldPrintType, byte>
		{
			{ HoldPrintType.Invalid, 0x00 },
			{ HoldPrintType.Valid,   0x01 },
			{ HoldPrintType.Default, 0xff }
		};

		list.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Syn, ControlCodes.Dc3, typeCodeMap[type] });
	}
}
