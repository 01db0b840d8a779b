/*
 * Appends a text-alignment command to a printer command byte list in one of three forms: four
 * bytes ESC GS a n, three bytes ESC a n, or nothing at all. Left, Center and Right map to the
 * ASCII digits '0', '1' and '2'.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class AlignmentCommands
{
	// AppendAlignment_StarPRNT
	public static void AppendAlignment(List<byte> commands, AlignmentPosition position)
	{
		Dictionary<AlignmentPosition, byte> codes = new Dictionary<AlignmentPosition, byte>
		{
			{ AlignmentPosition.Left,   (byte)'0' },
			{ AlignmentPosition.Center, (byte)'1' },
			{ AlignmentPosition.Right,  (byte)'2' }
		};

		// A position missing from the table makes the indexer throw KeyNotFoundException rather
		// than append a default.
		commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Gs, (byte)'a', codes[position] });	// ESC GS a n
	}

	// AppendAlignment_StarLine
	public static void AppendAlignmentNoOp(List<byte> commands, AlignmentPosition position)
	{
	}

	// AppendAlignment_EscPos
	public static void AppendAlignmentShort(List<byte> commands, AlignmentPosition position)
	{
		Dictionary<AlignmentPosition, byte> codes = new Dictionary<AlignmentPosition, byte>
		{
			{ AlignmentPosition.Left,   (byte)'0' },
			{ AlignmentPosition.Center, (byte)'1' },
			{ AlignmentPosition.Right,  (byte)'2' }
		};

		commands.AddRange(new byte[] { ControlCodes.Esc, (byte)'a', codes[position] });	// ESC a n
	}
}
