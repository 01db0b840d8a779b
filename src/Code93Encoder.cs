/*
 * Encodes data as Code 93 bars for a BarcodeBase renderer. Each input byte from 0 to 127 becomes
 * one or two symbol values through an extended-character table. Those values are framed by
 * start/stop value 47, with check values from BarcodeChecksums inserted before the closing 47, and
 * each value is then expanded into a nine-character bar pattern ended by a single '1'. PrepareData
 * hands the raw bytes to the inherited EncodeBars; the protected overrides supply the symbol
 * values, the bar pattern, the HRI character sequence and the module width.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaDex.StarIOExtension;

internal class Code93Encoder : BarcodeBase
{
	/// <summary>
	/// Values 0 to 47 each map to a nine-character string of '1' and '0'; any other value has no
	/// pattern. Each read builds a new dictionary, so BuildPattern rebuilds it twice per value.
	/// </summary>
	private static Dictionary<int, string> Patterns
	{
		get
		{
			return new Dictionary<int, string>
			{
				{
					0,
					"100010100"
				},
				{
					1,
					"101001000"
				},
				{
					2,
					"101000100"
				},
				{
					3,
					"101000010"
				},
				{
					4,
					"100101000"
				},
				{
					5,
					"100100100"
				},
				{
					6,
					"100100010"
				},
				{
					7,
					"101010000"
				},
				{
					8,
					"100010010"
				},
				{
					9,
					"100001010"
				},
				{
					10,
					"110101000"
				},
				{
					11,
					"110100100"
				},
				{
					12,
					"110100010"
				},
				{
					13,
					"110010100"
				},
				{
					14,
					"110010010"
				},
				{
					15,
					"110001010"
				},
				{
					16,
					"101101000"
				},
				{
					17,
					"101100100"
				},
				{
					18,
					"101100010"
				},
				{
					19,
					"100110100"
				},
				{
					20,
					"100011010"
				},
				{
					21,
					"101011000"
				},
				{
					22,
					"101001100"
				},
				{
					23,
					"101000110"
				},
				{
					24,
					"100101100"
				},
				{
					25,
					"100010110"
				},
				{
					26,
					"110110100"
				},
				{
					27,
					"110110010"
				},
				{
					28,
					"110101100"
				},
				{
					29,
					"110100110"
				},
				{
					30,
					"110010110"
				},
				{
					31,
					"110011010"
				},
				{
					32,
					"101101100"
				},
				{
					33,
					"101100110"
				},
				{
					34,
					"100110110"
				},
				{
					35,
					"100111010"
				},
				{
					36,
					"100101110"
				},
				{
					37,
					"111010100"
				},
				{
					38,
					"111010010"
				},
				{
					39,
					"111001010"
				},
				{
					40,
					"101101110"
				},
				{
					41,
					"101110110"
				},
				{
					42,
					"110101110"
				},
				{
					43,
					"100100110"
				},
				{
					44,
					"111011010"
				},
				{
					45,
					"111010110"
				},
				{
					46,
					"100110010"
				},
				{
					47,
					"101011110"
				}
			};
		}
	}

	/// <summary>
	/// Mode1 to Mode5 give widths 2 to 6 and Mode6 to Mode9 give 1; each ExtMode n matches Mode n.
	/// </summary>
	private static Dictionary<BarcodeWidth, int> ModuleWidths
	{
		get
		{
			return new Dictionary<BarcodeWidth, int>
			{
				{
					BarcodeWidth.Mode1,
					2
				},
				{
					BarcodeWidth.Mode2,
					3
				},
				{
					BarcodeWidth.Mode3,
					4
				},
				{
					BarcodeWidth.Mode4,
					5
				},
				{
					BarcodeWidth.Mode5,
					6
				},
				{
					BarcodeWidth.Mode6,
					1
				},
				{
					BarcodeWidth.Mode7,
					1
				},
				{
					BarcodeWidth.Mode8,
					1
				},
				{
					BarcodeWidth.Mode9,
					1
				},
				{
					BarcodeWidth.ExtMode1,
					2
				},
				{
					BarcodeWidth.ExtMode2,
					3
				},
				{
					BarcodeWidth.ExtMode3,
					4
				},
				{
					BarcodeWidth.ExtMode4,
					5
				},
				{
					BarcodeWidth.ExtMode5,
					6
				},
				{
					BarcodeWidth.ExtMode6,
					1
				},
				{
					BarcodeWidth.ExtMode7,
					1
				},
				{
					BarcodeWidth.ExtMode8,
					1
				},
				{
					BarcodeWidth.ExtMode9,
					1
				}
			};
		}
	}

	/// <summary>
	/// Maps each byte from 0 to 127 to a number. Numbers under 100 are a single symbol value, and
	/// larger ones pack two values as s/100 and s%100; for example, 'A' (65) gives 10, while byte 0
	/// gives 4430, that is 44 then 30. Bytes 128 to 255 have no entry.
	/// </summary>
	private static Dictionary<byte, int> ExtendedCodes
	{
		get
		{
			return new Dictionary<byte, int>
			{
				{
					0,
					4430
				},
				{
					1,
					4310
				},
				{
					2,
					4311
				},
				{
					3,
					4312
				},
				{
					4,
					4313
				},
				{
					5,
					4314
				},
				{
					6,
					4315
				},
				{
					7,
					4316
				},
				{
					8,
					4317
				},
				{
					9,
					4318
				},
				{
					10,
					4319
				},
				{
					11,
					4320
				},
				{
					12,
					4321
				},
				{
					13,
					4322
				},
				{
					14,
					4323
				},
				{
					15,
					4324
				},
				{
					16,
					4325
				},
				{
					17,
					4326
				},
				{
					18,
					4327
				},
				{
					19,
					4328
				},
				{
					20,
					4329
				},
				{
					21,
					4330
				},
				{
					22,
					4331
				},
				{
					23,
					4332
				},
				{
					24,
					4333
				},
				{
					25,
					4334
				},
				{
					26,
					4335
				},
				{
					27,
					4410
				},
				{
					28,
					4411
				},
				{
					29,
					4412
				},
				{
					30,
					4413
				},
				{
					31,
					4414
				},
				{
					32,
					38
				},
				{
					33,
					4510
				},
				{
					34,
					4511
				},
				{
					35,
					4512
				},
				{
					36,
					39
				},
				{
					37,
					42
				},
				{
					38,
					4515
				},
				{
					39,
					4516
				},
				{
					40,
					4517
				},
				{
					41,
					4518
				},
				{
					42,
					4519
				},
				{
					43,
					41
				},
				{
					44,
					4521
				},
				{
					45,
					36
				},
				{
					46,
					37
				},
				{
					47,
					40
				},
				{
					48,
					0
				},
				{
					49,
					1
				},
				{
					50,
					2
				},
				{
					51,
					3
				},
				{
					52,
					4
				},
				{
					53,
					5
				},
				{
					54,
					6
				},
				{
					55,
					7
				},
				{
					56,
					8
				},
				{
					57,
					9
				},
				{
					58,
					4535
				},
				{
					59,
					4415
				},
				{
					60,
					4416
				},
				{
					61,
					4417
				},
				{
					62,
					4418
				},
				{
					63,
					4419
				},
				{
					64,
					4431
				},
				{
					65,
					10
				},
				{
					66,
					11
				},
				{
					67,
					12
				},
				{
					68,
					13
				},
				{
					69,
					14
				},
				{
					70,
					15
				},
				{
					71,
					16
				},
				{
					72,
					17
				},
				{
					73,
					18
				},
				{
					74,
					19
				},
				{
					75,
					20
				},
				{
					76,
					21
				},
				{
					77,
					22
				},
				{
					78,
					23
				},
				{
					79,
					24
				},
				{
					80,
					25
				},
				{
					81,
					26
				},
				{
					82,
					27
				},
				{
					83,
					28
				},
				{
					84,
					29
				},
				{
					85,
					30
				},
				{
					86,
					31
				},
				{
					87,
					32
				},
				{
					88,
					33
				},
				{
					89,
					34
				},
				{
					90,
					35
				},
				{
					91,
					4420
				},
				{
					92,
					4421
				},
				{
					93,
					4422
				},
				{
					94,
					4423
				},
				{
					95,
					4424
				},
				{
					96,
					4432
				},
				{
					97,
					4610
				},
				{
					98,
					4611
				},
				{
					99,
					4612
				},
				{
					100,
					4613
				},
				{
					101,
					4614
				},
				{
					102,
					4615
				},
				{
					103,
					4616
				},
				{
					104,
					4617
				},
				{
					105,
					4618
				},
				{
					106,
					4619
				},
				{
					107,
					4620
				},
				{
					108,
					4621
				},
				{
					109,
					4622
				},
				{
					110,
					4623
				},
				{
					111,
					4624
				},
				{
					112,
					4625
				},
				{
					113,
					4626
				},
				{
					114,
					4627
				},
				{
					115,
					4628
				},
				{
					116,
					4629
				},
				{
					117,
					4630
				},
				{
					118,
					4631
				},
				{
					119,
					4632
				},
				{
					120,
					4633
				},
				{
					121,
					4634
				},
				{
					122,
					4635
				},
				{
					123,
					4425
				},
				{
					124,
					4426
				},
				{
					125,
					4427
				},
				{
					126,
					4428
				},
				{
					127,
					4429
				}
			};
		}
	}

	/// <summary>
	/// Only forwards the printable width to the base constructor.
	/// </summary>
	public Code93Encoder(int printableWidth) : base(printableWidth)
	{
	}

	internal override void PrepareData(byte[] data, BarcodeWidth width)
	{
		this.EncodeBars(data, width, false);
	}

	/////////////////////////////////////////////////////////////////////
	// Protected

	protected override byte[] Checksum(byte[] data)
	{
		// Null data gives null, the same failure result as an unencodable byte.
		if (data == null)
		{
			return null;
		}

		List<byte> codes = new List<byte>();

		codes.Add(47);  // start / stop

		// A single byte with no table entry, that is any value above 127, makes the whole result
		// null, so no partial barcode is produced.
		foreach (byte character in data)
		{
			byte[] encoded = Code93Encoder.EncodeCharacter(character);
			if (encoded.Length == 0)
			{
				return null;
			}

			codes.AddRange(encoded);
		}

		// The check values are computed over the list including the leading 47 and are appended
		// before the closing 47; for "A" the list becomes 47, 10, the checks, then 47.
		codes.AddRange(BarcodeChecksums.ComputeCode93Checks(codes));

		codes.Add(47);  // start / stop

		return codes.ToArray();
	}

	protected override string BuildPattern(byte[] codes)
	{
		StringBuilder sb = new StringBuilder();

		foreach (byte code in codes)
		{
			// Checking before indexing makes a value above 47 return null instead of throwing
			// KeyNotFoundException.
			if (!Code93Encoder.Patterns.ContainsKey(code))
			{
				return null;
			}

			string s = Code93Encoder.Patterns[code];
			sb.Append(s);
		}

		// A lone '1' closes the pattern, so its length is 9 per value plus 1.
		sb.Append("1");

		return sb.ToString();
	}

	protected override int[] GetHriCharacters(byte[] codes)
	{
		// The values are framed by 128 ('\x80') at both ends, so the array is always two longer
		// than codes; for example, codes 65, 66 give 128, 65, 66, 128.
		int[] values = new int[codes.Length + 2];

		values[0] = '\x80';
		// Codes are copied one to one as ints, each shifted one slot right to make room for the
		// leading 128.
		for (int i = 0; i < codes.Length; i++)
		{
			values[i + 1] = codes[i];
		}
		values[values.Length - 1] = '\x80';

		return values;
	}

	protected override int GetModuleWidth(BarcodeWidth width)
	{
		return this.LookupWidth(width, Code93Encoder.ModuleWidths);
	}

	/////////////////////////////////////////////////////////////////////
	// Private

	private static byte[] EncodeCharacter(byte character)
	{
		List<byte> codes = new List<byte>();

		// An unmapped byte returns an empty array, which Checksum treats as failure of the whole
		// barcode.
		if (!Code93Encoder.ExtendedCodes.ContainsKey(character))
		{
			return codes.ToArray();
		}

		int s = Code93Encoder.ExtendedCodes[character];
		// Numbers of 100 or more become two values with the high part first; for example, '#' (35)
		// maps to 4512, which gives 45 then 12.
		if (100 <= s)
		{
			codes.Add((byte)(s / 100));
		}
		// The low part is always added, so numbers under 100 yield exactly one value.
		codes.Add((byte)(s % 100));

		return codes.ToArray();
	}
}
