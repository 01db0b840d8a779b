/*
 * Turns barcode data into printer command bytes appended to a caller's list, with one public entry
 * point per command dialect plus one that appends nothing. The StarPRNT and ESC/POS paths clamp
 * height to 1–255, look up one-byte symbology, width and HRI codes from per-dialect tables, and
 * emit a native barcode command followed by the data. The StarLine path instead asks a BarcodeBase
 * to render the bars as one bitmap row, repeats that row height times, and can follow it with a
 * rendered HRI text bitmap. Every entry point returns without appending anything when data is
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using MivaDex.StarIOExtension;

internal class BarcodeCommands
{
	/// <summary>
	/// Star symbology codes are the ASCII digits '0' to '8'. Like every table here, the property
	/// builds a fresh dictionary on each read, so no lookup shares or changes state.
	/// </summary>
	private static Dictionary<BarcodeSymbology, byte> StarSymbologyCodes
	{
		get
		{
			return new Dictionary<BarcodeSymbology, byte>
			{
				{ BarcodeSymbology.UPCE,    (byte)'0' },
				{ BarcodeSymbology.UPCA,    (byte)'1' },
				{ BarcodeSymbology.JAN8,    (byte)'2' },
				{ BarcodeSymbology.JAN13,   (byte)'3' },
				{ BarcodeSymbology.Code39,  (byte)'4' },
				{ BarcodeSymbology.ITF,     (byte)'5' },
				{ BarcodeSymbology.Code128, (byte)'6' },
				{ BarcodeSymbology.Code93,  (byte)'7' },
				{ BarcodeSymbology.NW7,     (byte)'8' }
			};
		}
	}

	/// <summary>
	/// ESC/POS symbology codes are the ASCII letters 'A' to 'I', in a different order from the Star
	/// table; for example, UPCA is 'A' but UPCE is 'B'.
	/// </summary>
	private static Dictionary<BarcodeSymbology, byte> EscPosSymbologyCodes
	{
		get
		{
			return new Dictionary<BarcodeSymbology, byte>
			{
				{ BarcodeSymbology.UPCE,    (byte)'B' },
				{ BarcodeSymbology.UPCA,    (byte)'A' },
				{ BarcodeSymbology.JAN8,    (byte)'D' },
				{ BarcodeSymbology.JAN13,   (byte)'C' },
				{ BarcodeSymbology.Code39,  (byte)'E' },
				{ BarcodeSymbology.ITF,     (byte)'F' },
				{ BarcodeSymbology.Code128, (byte)'I' },
				{ BarcodeSymbology.Code93,  (byte)'H' },
				{ BarcodeSymbology.NW7,     (byte)'G' }
			};
		}
	}

	/// <summary>
	/// Mode n and ExtMode n both map to the ASCII digit n, so the Ext variants send the same byte
	/// as the plain modes on the Star paths.
	/// </summary>
	private static Dictionary<BarcodeWidth, byte> StarWidthCodes
	{
		get
		{
			return new Dictionary<BarcodeWidth, byte>
			{
				{ BarcodeWidth.Mode1,    (byte)'1' },
				{ BarcodeWidth.Mode2,    (byte)'2' },
				{ BarcodeWidth.Mode3,    (byte)'3' },
				{ BarcodeWidth.Mode4,    (byte)'4' },
				{ BarcodeWidth.Mode5,    (byte)'5' },
				{ BarcodeWidth.Mode6,    (byte)'6' },
				{ BarcodeWidth.Mode7,    (byte)'7' },
				{ BarcodeWidth.Mode8,    (byte)'8' },
				{ BarcodeWidth.Mode9,    (byte)'9' },
				{ BarcodeWidth.ExtMode1, (byte)'1' },
				{ BarcodeWidth.ExtMode2, (byte)'2' },
				{ BarcodeWidth.ExtMode3, (byte)'3' },
				{ BarcodeWidth.ExtMode4, (byte)'4' },
				{ BarcodeWidth.ExtMode5, (byte)'5' },
				{ BarcodeWidth.ExtMode6, (byte)'6' },
				{ BarcodeWidth.ExtMode7, (byte)'7' },
				{ BarcodeWidth.ExtMode8, (byte)'8' },
				{ BarcodeWidth.ExtMode9, (byte)'9' }
			};
		}
	}

	/// <summary>
	/// These width codes are raw numbers, not ASCII. Mode1 to Mode9 cycle through 2, 3, 4, ExtMode1
	/// to ExtMode6 give 1 to 6, and ExtMode7 to ExtMode9 fall back to 1.
	/// </summary>
	private static Dictionary<BarcodeWidth, byte> EscPosWidthCodes
	{
		get
		{
			return new Dictionary<BarcodeWidth, byte>
			{
				{ BarcodeWidth.Mode1,    (byte)2 },
				{ BarcodeWidth.Mode2,    (byte)3 },
				{ BarcodeWidth.Mode3,    (byte)4 },
				{ BarcodeWidth.Mode4,    (byte)2 },
				{ BarcodeWidth.Mode5,    (byte)3 },
				{ BarcodeWidth.Mode6,    (byte)4 },
				{ BarcodeWidth.Mode7,    (byte)2 },
				{ BarcodeWidth.Mode8,    (byte)3 },
				{ BarcodeWidth.Mode9,    (byte)4 },
				{ BarcodeWidth.ExtMode1, (byte)1 },
				{ BarcodeWidth.ExtMode2, (byte)2 },
				{ BarcodeWidth.ExtMode3, (byte)3 },
				{ BarcodeWidth.ExtMode4, (byte)4 },
				{ BarcodeWidth.ExtMode5, (byte)5 },
				{ BarcodeWidth.ExtMode6, (byte)6 },
				{ BarcodeWidth.ExtMode7, (byte)1 },
				{ BarcodeWidth.ExtMode8, (byte)1 },
				{ BarcodeWidth.ExtMode9, (byte)1 }
			};
		}
	}

	/// <summary>
	/// Matches the ESC/POS table except that ExtMode7 and ExtMode8 give 7 and 8; only ExtMode9
	/// falls back to 1.
	/// </summary>
	private static Dictionary<BarcodeWidth, byte> EscPosMobileWidthCodes
	{
		get
		{
			return new Dictionary<BarcodeWidth, byte>
			{
				{ BarcodeWidth.Mode1,    (byte)2 },
				{ BarcodeWidth.Mode2,    (byte)3 },
				{ BarcodeWidth.Mode3,    (byte)4 },
				{ BarcodeWidth.Mode4,    (byte)2 },
				{ BarcodeWidth.Mode5,    (byte)3 },
				{ BarcodeWidth.Mode6,    (byte)4 },
				{ BarcodeWidth.Mode7,    (byte)2 },
				{ BarcodeWidth.Mode8,    (byte)3 },
				{ BarcodeWidth.Mode9,    (byte)4 },
				{ BarcodeWidth.ExtMode1, (byte)1 },
				{ BarcodeWidth.ExtMode2, (byte)2 },
				{ BarcodeWidth.ExtMode3, (byte)3 },
				{ BarcodeWidth.ExtMode4, (byte)4 },
				{ BarcodeWidth.ExtMode5, (byte)5 },
				{ BarcodeWidth.ExtMode6, (byte)6 },
				{ BarcodeWidth.ExtMode7, (byte)7 },
				{ BarcodeWidth.ExtMode8, (byte)8 },
				{ BarcodeWidth.ExtMode9, (byte)1 }
			};
		}
	}

	/// <summary>
	/// Star HRI flag as ASCII digits: false sends '1' and true sends '2'.
	/// </summary>
	private static Dictionary<bool, byte> StarHriCodes
	{
		get
		{
			return new Dictionary<bool, byte>
			{
				{ false, (byte)'1' },
				{ true,  (byte)'2' }
			};
		}
	}

	/// <summary>
	/// ESC/POS sends ASCII '0' or '2', while the mobile table below sends the raw bytes 0 and 1.
	/// </summary>
	private static Dictionary<bool, byte> EscPosHriCodes
	{
		get
		{
			return new Dictionary<bool, byte>
			{
				{ false, (byte)'0' },
				{ true,  (byte)'2' }
			};
		}
	}

	private static Dictionary<bool, byte> EscPosMobileHriCodes
	{
		get
		{
			return new Dictionary<bool, byte>
			{
				{ false, (byte)0 },
				{ true,  (byte)1 }
			};
		}
	}

	// AppendBarcode_StarPRNT
	public static void AppendBarcode(List<byte> commands, byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri)
	{
		// A null array ends the call before the height clamp, so nothing is appended, not even the
		// RS terminator.
		if (data == null)
		{
			return;
		}

		// Height must fit the single height byte; for example, 0 becomes 1 and 300 becomes 255.
		height = BarcodeCommands.Clamp(height, 1, 255);

		byte[] barcodeData = BarcodeCommands.CreateBarcodeData(data, symbology);

		BarcodeCommands.AppendStarPrntBarcode(commands, barcodeData, symbology, width, height, hri);
	}

	// AppendBarcode_StarLine
	public static void AppendBarcodeRows(List<byte> commands, byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri, int printableWidth)
	{
		if (data == null)
		{
			return;
		}

		// The renderer is chosen from the symbology, and the same instance then serves both the
		// bar image and the HRI image.
		BarcodeBase barcode = BarcodeBase.Create(symbology, printableWidth);

		// Unlike the other paths, height is not clamped here. It only sets how many times the bar
		// row is repeated, so a height of zero or less writes no bar rows.
		BarcodeCommands.AppendBarcodeImage(commands, data, symbology, width, height, printableWidth, barcode);

		// HRI text goes after the bar rows, and it is still attempted when the bar image failed
		// and appended nothing.
		if (hri)
		{
			BarcodeCommands.AppendHriImage(commands, symbology, printableWidth, barcode);
		}
	}

	// AppendBarcode_EscPos
	public static void AppendEscPosBarcode(List<byte> commands, byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri)
	{
		if (data == null)
		{
			return;
		}

		// Same 1–255 clamp as the StarPRNT path, because the ESC/POS height is also written as one
		// raw byte.
		height = BarcodeCommands.Clamp(height, 1, 255);

		BarcodeCommands.AppendEscPosBarcodeMain(commands, data, symbology, width, height, hri);
	}

	// AppendBarcode_EscPosMobile
	public static void AppendEscPosMobileBarcode(List<byte> commands, byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri)
	{
		if (data == null)
		{
			return;
		}

		height = BarcodeCommands.Clamp(height, 1, 255);

		BarcodeCommands.AppendEscPosMobileBarcodeMain(commands, data, symbology, width, height, hri);
	}

	public static void AppendBarcodeNoOp(List<byte> commands, byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri)
	{
	}

	/////////////////////////////////////////////////////////////////////
	// Private

	private static int Clamp(int value, int min, int max)
	{
		if (value < min) { value = min; }
		if (value > max) { value = max; }

		return value;
	}

	// CreateBarcodeData
	private static byte[] CreateBarcodeData(byte[] data, BarcodeSymbology symbology)
	{
		byte[] result;

		// Code128 and Code93 data both go through Code39Barcode.EncodeExtended before being sent;
		// every other symbology is sent byte for byte as given.
		switch (symbology)
		{
			case BarcodeSymbology.Code128:
				result = Code39Barcode.EncodeExtended(data);
				break;

			case BarcodeSymbology.Code93:
				result = Code39Barcode.EncodeExtended(data);
				break;

			default:
				result = data;
				break;
		}

		return result;
	}

	// AppendBarcode_StarPRNT_Main
	private static void AppendStarPrntBarcode(List<byte> commands, byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri)
	{
		Emulation emulation = Emulation.StarPRNT;

		byte symbologyCode = BarcodeCommands.GetSymbologyCode(symbology, emulation);

		byte hriCode = BarcodeCommands.GetHriCode(hri, emulation);

		byte widthCode = BarcodeCommands.GetWidthCode(width, emulation);

		if (data != null)
		{
			// Height has already been clamped to 1–255, so the byte cast keeps its value.
			commands.AddRange(new byte[] { ControlCodes.Esc, (byte)'b', symbologyCode, hriCode, widthCode, (byte)height });	// ESC b n1 n2 n3 n4 d1 d2 - dk RS
			commands.AddRange(data);
		}

		// RS terminates the barcode data. It is appended even when data is null, which leaves a
		// lone RS byte.
		commands.Add(ControlCodes.Rs);
	}

	// AppendBarcode_EscPos_Main
	private static void AppendEscPosBarcodeMain(List<byte> commands, byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri)
	{
		BarcodeCommands.AppendEscPosBarcodeCommand(commands, data, symbology, width, height, hri, false);
	}

	// AppendBarcode_EscPosMobile_Main
	private static void AppendEscPosMobileBarcodeMain(List<byte> commands, byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri)
	{
		BarcodeCommands.AppendEscPosBarcodeCommand(commands, data, symbology, width, height, hri, true);
	}

	private static void AppendEscPosBarcodeCommand(List<byte> commands, byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, bool hri, bool mobile)
	{
		Emulation emulation = Emulation.EscPos;

		if (mobile)
		{
			emulation = Emulation.EscPosMobile;

			// Only the mobile variant re-encodes Code128 data. A null result drops the whole
			// command, so nothing at all is appended.
			if (symbology == BarcodeSymbology.Code128)
			{
				data = Code128Encoder.EncodeCodeSetB(data);
				if (data == null) { return; }
			}
		}

		byte symbologyCode = BarcodeCommands.GetSymbologyCode(symbology, emulation);
		byte hriCode = BarcodeCommands.GetHriCode(hri, emulation);
		byte widthCode = BarcodeCommands.GetWidthCode(width, emulation);

		// Three GS settings (HRI, height, width) come before GS k. The data length goes in a
		// single byte, so only its low eight bits are sent; for example, 300 bytes send 300 % 256
		// = 44.
		commands.AddRange(new byte[] { ControlCodes.Gs, (byte)'H', hriCode,
			ControlCodes.Gs, (byte)'h', (byte)height,
			ControlCodes.Gs, (byte)'w', widthCode,
			ControlCodes.Gs, (byte)'k', symbologyCode, (byte)data.Length });	// GS H n1 GS h n2 GS w n3 GS k n4 n5 d1 d2 - dk

		commands.AddRange(data);

		if (mobile)
		{
			commands.Add(ControlCodes.Lf);
		}
	}

	private static void AppendBarcodeImage(List<byte> commands, byte[] data, BarcodeSymbology symbology, BarcodeWidth width, int height, int printableWidth, BarcodeBase barcode)
	{
		// バーコードを印刷するためのデータストリームを作成します。

		barcode.PrepareData(data, width);
		// The bar row is rendered once and reused for every printed row; a null result ends the
		// call with nothing appended.
		byte[] imageData = barcode.CreateBarRow();
		if (imageData == null)	// バーコードデータ作成に失敗
		{
			return;
		}

		// バーコードの縦横ドット数を設定します。

		barcode.RecordSymbolSize();

		int lineLength = barcode.GetLineLength();

		for (int row = 0; row < height; row++)
		{
			// Each raster row is 'b' (98) followed by the row's byte count as little-endian nL nH;
			// for example, a line length of 300 gives 44 and 1.
			commands.AddRange(new byte[] { 98, (byte)(lineLength % 256), (byte)(lineLength / 256) });
			commands.AddRange(imageData); // b nL nH d1 d2 ... dk
		}
	}

	// AddBlock_StarLine（HRIコマンド）
	private static void AppendHriImage(List<byte> commands, BarcodeSymbology symbology, int printableWidth, BarcodeBase barcode)
	{
		// HRI文字を印刷するためのデータストリームを作成します。

		byte[] hriData = barcode.CreateHriImage();
		if (hriData == null)	// HRI文字作成に失敗
		{
			return;
		}

		// HRI文字の縦横ドット数を設定します。

		int lineLength = barcode.GetLineLength();


		// ESC * r Y with '2' before the HRI rows and with '8' after them enclose the text bitmap.
		// Both commands are written only when the HRI image was created.
		commands.AddRange(new byte[] { ControlCodes.Esc, (byte)0x2a, (byte)'r', (byte)'Y', (byte)'2', ControlCodes.Nul });

		// Each of the BarcodeBase.HriLineCount rows uses the renderer's line length both for its
		// header and to slice the bitmap; for example, row 2 with length 300 takes bytes 600 to
		// 899.
		for (int row = 0; row < BarcodeBase.HriLineCount; row++)
		{
			commands.AddRange(new byte[] { 98, (byte)(lineLength % 256), (byte)(lineLength / 256) });
			// Each row takes its own lineLength slice of the HRI bitmap. If the data is shorter
			// than HriLineCount rows, the later rows come out short or empty while their header
			// still states lineLength.
			commands.AddRange(hriData.Skip(row * lineLength).Take(lineLength).ToArray()); // b nL nH d1 d2 ... dk
		}

		commands.AddRange(new byte[] { ControlCodes.Esc, (byte)0x2a, (byte)'r', (byte)'Y', (byte)'8', ControlCodes.Nul });
	}

	/// <summary>
	/// All three lookups fall back to 0: an unknown emulation gives no table and an unmapped value
	/// has no key. The command then gets a 0 byte instead of an exception.
	/// </summary>
	private static byte GetSymbologyCode(BarcodeSymbology symbology, Emulation emulation)
	{
		Dictionary<BarcodeSymbology, byte> table = BarcodeCommands.GetSymbologyTable(emulation);
		if (table == null) { return 0; }

		if (!table.ContainsKey(symbology)) { return 0; }
		return table[symbology];
	}

	private static byte GetWidthCode(BarcodeWidth width, Emulation emulation)
	{
		Dictionary<BarcodeWidth, byte> table = BarcodeCommands.GetWidthTable(emulation);
		if (table == null) { return 0; }

		if (!table.ContainsKey(width)) { return 0; }
		return table[width];
	}

	private static byte GetHriCode(bool hri, Emulation emulation)
	{
		Dictionary<bool, byte> table = BarcodeCommands.GetHriTable(emulation);
		if (table == null) { return 0; }

		if (!table.ContainsKey(hri)) { return 0; }
		return table[hri];
	}

	/// <summary>
	/// StarLine shares the StarPRNT tables. Both ESC/POS variants share this symbology table, while
	/// their width and HRI tables differ.
	/// </summary>
	private static Dictionary<BarcodeSymbology, byte> GetSymbologyTable(Emulation emulation)
	{
		switch (emulation)
		{
		case Emulation.StarPRNT:
		case Emulation.StarLine:
			return BarcodeCommands.StarSymbologyCodes;

		case Emulation.EscPos:
		case Emulation.EscPosMobile:
			return BarcodeCommands.EscPosSymbologyCodes;

		default:
			return null;
		}
	}

	private static Dictionary<BarcodeWidth, byte> GetWidthTable(Emulation emulation)
	{
		switch (emulation)
		{
		case Emulation.StarPRNT:
		case Emulation.StarLine:
			return BarcodeCommands.StarWidthCodes;

		case Emulation.EscPos:
			return BarcodeCommands.EscPosWidthCodes;

		case Emulation.EscPosMobile:
			return BarcodeCommands.EscPosMobileWidthCodes;

		default:
			return null;
		}
	}

	private static Dictionary<bool, byte> GetHriTable(Emulation emulation)
	{
		switch (emulation)
		{
		case Emulation.StarPRNT:
		case Emulation.StarLine:
			return BarcodeCommands.StarHriCodes;

		case Emulation.EscPos:
			return BarcodeCommands.EscPosHriCodes;

		case Emulation.EscPosMobile:
			return BarcodeCommands.EscPosMobileHriCodes;

		default:
			return null;
		}
	}
}
