using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class PrintAreaCommands
{
	public static void AppendPrintWidth(List<byte> commands, int width)
	{
		// The width is clamped to 0..1024 and sent as a little-endian 16-bit pair. For example,
		// 576 gives low 64 and high 2.
		if (width < 0) { width = 0; }
		if (width > 1024) { width = 1024; }

		int low = width % 256;
		int high = width / 256;

		commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Gs, (byte)'A', (byte)low, (byte)high });	// ESC GS A n1 n2
	}

	public static void AppendPrintWidthNoOp(List<byte> commands, int width)
	{
	}

	/// <summary>
	/// Same clamp and byte split as AppendPrintWidth, but uses the shorter ESC $ form instead of
	/// ESC GS A.
	/// </summary>
	public static void AppendLegacyPrintWidth(List<byte> commands, int width)
	{
		if (width < 0) { width = 0; }
		if (width > 1024) { width = 1024; }

		int low = width % 256;
		int high = width / 256;

		commands.AddRange(new byte[] { ControlCodes.Esc, (byte)'$', (byte)low, (byte)high });	// ESC $ nL nH
	}
}
