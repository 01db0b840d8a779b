using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class AbsolutePositionCommands
{
	public static void AppendAbsolutePosition(List<byte> commands, int position)
	{
		// The position is clamped to 0..1024 and sent as a little-endian 16-bit pair. For example,
		// 576 gives low 64 and high 2.
		if (position < 0) { position = 0; }
		if (position > 1024) { position = 1024; }

		int low = position % 256;
		int high = position / 256;

		commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Gs, (byte)'A', (byte)low, (byte)high });	// ESC GS A n1 n2
	}

	public static void AppendAbsolutePositionNoOp(List<byte> commands, int position)
	{
	}

	/// <summary>
	/// Same clamp and byte split as AppendAbsolutePosition, but uses the shorter ESC $ form instead
	/// of ESC GS A.
	/// </summary>
	public static void AppendLegacyAbsolutePosition(List<byte> commands, int position)
	{
		if (position < 0) { position = 0; }
		if (position > 1024) { position = 1024; }

		int low = position % 256;
		int high = position / 256;

		commands.AddRange(new byte[] { ControlCodes.Esc, (byte)'$', (byte)low, (byte)high });	// ESC $ nL nH
	}
}
