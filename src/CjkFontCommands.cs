/*
 * Builds the printer command that sets the priority order of CJK ideograph fonts:
 * AppendFontSelection writes a fixed seven-byte ESC GS ')' 'U' header followed by the four font
 * codes produced by GetFontCodes.
 */
using System.Linq;
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class CjkFontCommands
{
	public static void AppendFontSelection(List<byte> list, params CjkUnifiedIdeographFont[] font)
	{
		byte[] result = GetFontCodes(font);
		// The 0x05 0x00 pair equals, low byte first, the count of bytes that follow it: 'A' plus
		// the four font codes.
		list.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Gs, (byte)')', (byte)'U', 0x05, 0x00, (byte)'A' });
		list.AddRange(result);
	}

	public static void AppendFontDefault(List<byte> list, params CjkUnifiedIdeographFont[] font)
	{
	}

	public static void AppendFontNone(List<byte> list, params CjkUnifiedIdeographFont[] font)
	{
	}

	public static void AppendFontReserved(List<byte> list, params CjkUnifiedIdeographFont[] font)
	{
	}

	private static byte[] GetFontCodes(params CjkUnifiedIdeographFont[] font)
	{
		// Codes follow the argument order after duplicates are dropped, and unused slots stay 0.
		// For example, (Hangul, Japanese, Hangul) gives 04 01 00 00, and an empty argument gives
		// four zero bytes.
		var fontCodeMap = new Dictionary<CjkUnifiedIdeographFont, byte>
		{
			{ CjkUnifiedIdeographFont.Japanese, 0x01 },
			{ CjkUnifiedIdeographFont.SimplifiedChinese, 0x02 },
			{ CjkUnifiedIdeographFont.TraditionalChinese, 0x03 },
			{ CjkUnifiedIdeographFont.Hangul, 0x04 }
		};

		var result = new byte[4];
		if (font.Length == 0)
		{
			return result;
		}

		var fonts = font.Distinct().ToArray();

		for (int i = 0; i < fonts.Length; i++)
		{
			result[i] = fontCodeMap[fonts[i]];
		}

		return result;
	}
}
