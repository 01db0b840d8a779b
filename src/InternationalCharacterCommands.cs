/*
 * Writes the three-byte ESC 'R' command that selects an international character set, using one of
 * three lookup tables that differ only in which types keep their own code. AppendInternationalType
 * holds the full table. AppendInternationalTypeVariant sends 0, the USA code, for Ireland and
 * Legal. The compact table sends 0 for every type from Spain2 on. The codes are not contiguous: 15
 * to 17 are unused and Legal is 64.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class InternationalCharacterCommands
{
	public static void AppendInternationalType(List<byte> list, InternationalType type)
	{
		// Any type absent from this table throws KeyNotFoundException from the indexer. For
		// example, Legal yields ESC 'R' 64, and India yields ESC 'R' 18.
		var typeCodeMap = new Dictionary<InternationalType, byte>
		{
			{ InternationalType.USA,         0 },
			{ InternationalType.France,      1 },
			{ InternationalType.Germany,     2 },
			{ InternationalType.UK,          3 },
			{ InternationalType.Denmark,     4 },
			{ InternationalType.Sweden,      5 },
			{ InternationalType.Italy,       6 },
			{ InternationalType.Spain,       7 },
			{ InternationalType.Japan,       8 },
			{ InternationalType.Norway,      9 },
			{ InternationalType.Denmark2,   10 },
			{ InternationalType.Spain2,     11 },
			{ InternationalType.LatinAmerica,12 },
			{ InternationalType.Korea,      13 },
			{ InternationalType.Ireland,    14 },
			{ InternationalType.India,      18 },
			{ InternationalType.Legal,      64 }
		};

		list.AddRange(new byte[] { ControlCodes.Esc, (byte)'R', typeCodeMap[type] });
	}

	public static void AppendInternationalTypeReserved(List<byte> list, InternationalType type)
	{
	}

	public static void AppendInternationalTypeVariant(List<byte> list, InternationalType type)
	{
		// This matches the full table except that Ireland (14) and Legal (64) fall back to 0, so
		// choosing either one here sends the same byte as USA.
		var typeCodeMap = new Dictionary<InternationalType, byte>
		{
			{ InternationalType.USA,         0 },
			{ InternationalType.France,      1 },
			{ InternationalType.Germany,     2 },
			{ InternationalType.UK,          3 },
			{ InternationalType.Denmark,     4 },
			{ InternationalType.Sweden,      5 },
			{ InternationalType.Italy,       6 },
			{ InternationalType.Spain,       7 },
			{ InternationalType.Japan,       8 },
			{ InternationalType.Norway,      9 },
			{ InternationalType.Denmark2,   10 },
			{ InternationalType.Spain2,     11 },
			{ InternationalType.LatinAmerica,12 },
			{ InternationalType.Korea,      13 },
			{ InternationalType.Ireland,     0 },
			{ InternationalType.India,      18 },
			{ InternationalType.Legal,       0 }
		};

		list.AddRange(new byte[] { ControlCodes.Esc, (byte)'R', typeCodeMap[type] });
	}

	/// <summary>
	/// Smaller table: Spain2, Latin America, Korea, Ireland, India and Legal all send 0, the USA
	/// code.
	/// </summary>
	public static void AppendInternationalTypeCompact(List<byte> list, InternationalType type)
	{
		var typeCodeMap = new Dictionary<InternationalType, byte>
		{
			{ InternationalType.USA,         0 },
			{ InternationalType.France,      1 },
			{ InternationalType.Germany,     2 },
			{ InternationalType.UK,          3 },
			{ InternationalType.Denmark,     4 },
			{ InternationalType.Sweden,      5 },
			{ InternationalType.Italy,       6 },
			{ InternationalType.Spain,       7 },
			{ InternationalType.Japan,       8 },
			{ InternationalType.Norway,      9 },
			{ InternationalType.Denmark2,   10 },
			{ InternationalType.Spain2,      0 },
			{ InternationalType.LatinAmerica,0 },
			{ InternationalType.Korea,       0 },
			{ InternationalType.Ireland,     0 },
			{ InternationalType.India,       0 },
			{ InternationalType.Legal,       0 }
		};

		list.AddRange(new byte[] { ControlCodes.Esc, (byte)'R', typeCodeMap[type] });
	}
}
