/*
 * Writes the four-byte ESC RS 'A' command that picks a printable-area type. AppendPrintableArea
 * and AppendPrintableAreaAlternate both call AppendCommandCommon, so their output is identical.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class PrintableAreaCommands
{
	public static void AppendPrintableArea(List<byte> list, PrintableAreaType type)
	{
		AppendCommandCommon(list, type);
	}

	public static void AppendPrintableAreaAlternate(List<byte> list, PrintableAreaType type)
	{
		AppendCommandCommon(list, type);
	}

	public static void AppendPrintableAreaReserved(List<byte> list, PrintableAreaType type)
	{
	}

	private static void AppendCommandCommon(List<byte> list, PrintableAreaType type)
	{
		// Standard maps to 0 and Type1 to Type4 map to 1 to 4. Any other value throws
		// KeyNotFoundException.
		var typeCodeMap = new Dictionary<PrintableAreaType, byte>
		{
			{ PrintableAreaType.Standard, 0 },
			{ PrintableAreaType.Type1,    1 },
			{ PrintableAreaType.Type2,    2 },
			{ PrintableAreaType.Type3,    3 },
			{ PrintableAreaType.Type4,    4 }
		};

		list.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Rs, (byte)'A', typeCodeMap[type] });
	}
}
