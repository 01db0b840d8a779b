using System.Collections.Generic;

internal class TabPositionCommands
{
	/// <summary>
	/// A null or empty array sends ESC D NUL, which clears all tab positions.
	/// </summary>
	public static void AppendTabPositions(List<byte> list, int[] maximumLines)
	{
		if (maximumLines == null || maximumLines.Length == 0)
		{
			list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D', ControlCodes.Nul });
			return;
		}

		int tagNumberLimit = 16;

		byte[] numbers = GetValues(maximumLines, tagNumberLimit);

		// If no positions survive, nothing is sent, so earlier tab settings stay in effect.
		if (numbers.Length == 0)
		{
			return;
		}

		list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D' });
		list.AddRange(numbers);
		list.Add(ControlCodes.Nul);
	}

	public static void AppendTabPositionsReserved(List<byte> list, int[] maximumLines)
	{
	}

	public static void AppendTabPositionsAlternate(List<byte> list, int[] maximumLines)
	{
		if (maximumLines == null || maximumLines.Length == 0)
		{
			list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D', ControlCodes.Nul });
			return;
		}

		int tagNumberLimit = 32;

		byte[] numbers = GetValues(maximumLines, tagNumberLimit);

		if (numbers.Length == 0)
		{
			return;
		}

		list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D' });
		list.AddRange(numbers);
		list.Add(ControlCodes.Nul);
	}

	public static void AppendTabPositionsUnused(List<byte> list, int[] maximumLines)
	{
	}

	public static void AppendTabPositionsSecondary(List<byte> list, int[] maximumLines)
	{
		if (maximumLines == null || maximumLines.Length == 0)
		{
			list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D', ControlCodes.Nul });
			return;
		}

		int tagNumberLimit = 32;

		byte[] numbers = GetValues(maximumLines, tagNumberLimit);

		if (numbers.Length == 0)
		{
			return;
		}

		list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D' });
		list.AddRange(numbers);
		list.Add(ControlCodes.Nul);
	}

	/// <summary>
	/// Values are clamped to 1-255, deduplicated, sorted, and cut to the limit, keeping the
	/// smallest; e.g. {0, 300, 5, 5} gives {1, 5, 255}.
	/// </summary>
	private static byte[] GetValues(int[] maximumLines, int tagNumberLimit)
	{
		List<int> normalizedValues = new List<int>();

		foreach(var num in maximumLines)
		{
			var normalizedValue = num;

			if (normalizedValue < 1)
			{
				normalizedValue = 1;
			}

			if (normalizedValue > 255)
			{
				normalizedValue = 255;
			}

			if (!normalizedValues.Contains(normalizedValue))
			{
				normalizedValues.Add(normalizedValue);
			}
		}

		normalizedValues.Sort();

		if (normalizedValues.Count > tagNumberLimit)
		{
			int index = normalizedValues.Count - tagNumberLimit;
			normalizedValues.RemoveRange(tagNumberLimit, index);
		}

		List<byte> bytedList = new List<byte>();

		for(int i = 0; i < normalizedValues.Count; i++)
		{
			bytedList.Add((byte)normalizedValues[i]);
		}

		return bytedList.ToArray();
	}
}
