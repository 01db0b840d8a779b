/*
 * Writes the ESC 'D' command that sets horizontal tab stops. Each public writer sends the stops
 * produced by GetValues followed by a NUL terminator, or sends just ESC 'D' NUL for a null or
 * empty array. AppendTabPositions keeps at most 16 stops, while the Alternate and Secondary
 * writers keep up to 32.
 */
using System.Collections.Generic;

internal class TabPositionCommands
{
	public static void AppendTabPositions(List<byte> list, int[] positions)
	{
		if (positions == null || positions.Length == 0)
		{
			list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D', ControlCodes.Nul });
			return;
		}

		// The limit is passed to GetValues, which drops any stops beyond it after sorting.
		int positionLimit = 16;

		byte[] numbers = GetValues(positions, positionLimit);

		if (numbers.Length == 0)
		{
			return;
		}

		list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D' });
		list.AddRange(numbers);
		list.Add(ControlCodes.Nul);
	}

	public static void AppendTabPositionsReserved(List<byte> list, int[] positions)
	{
	}

	public static void AppendTabPositionsAlternate(List<byte> list, int[] positions)
	{
		if (positions == null || positions.Length == 0)
		{
			list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D', ControlCodes.Nul });
			return;
		}

		int positionLimit = 32;

		byte[] numbers = GetValues(positions, positionLimit);

		if (numbers.Length == 0)
		{
			return;
		}

		list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D' });
		list.AddRange(numbers);
		list.Add(ControlCodes.Nul);
	}

	public static void AppendTabPositionsNone(List<byte> list, int[] positions)
	{
	}

	public static void AppendTabPositionsSecondary(List<byte> list, int[] positions)
	{
		if (positions == null || positions.Length == 0)
		{
			list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D', ControlCodes.Nul });
			return;
		}

		int positionLimit = 32;

		byte[] numbers = GetValues(positions, positionLimit);

		if (numbers.Length == 0)
		{
			return;
		}

		list.AddRange(new byte[] { ControlCodes.Esc, (byte)'D' });
		list.AddRange(numbers);
		list.Add(ControlCodes.Nul);
	}

	/// <summary>
	/// Clamps each position to 1–255, drops duplicates, sorts ascending, and keeps only the first
	/// positionLimit values. For example, {0, 300, 5, 5} clamps to 1, 255, 5, 5, then becomes 1, 5,
	/// 255.
	/// </summary>
	private static byte[] GetValues(int[] positions, int positionLimit)
	{
		List<int> normalizedValues = new List<int>();

		foreach(var position in positions)
		{
			var normalizedValue = position;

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

		// Truncation happens after sorting, so the largest positions are the ones dropped.
		if (normalizedValues.Count > positionLimit)
		{
			int excess = normalizedValues.Count - positionLimit;
			normalizedValues.RemoveRange(positionLimit, excess);
		}

		// Every value here is within 1–255, so the byte cast cannot wrap, and no stop equals the
		// NUL byte that ends the list.
		List<byte> bytedList = new List<byte>();

		for(int i = 0; i < normalizedValues.Count; i++)
		{
			bytedList.Add((byte)normalizedValues[i]);
		}

		return bytedList.ToArray();
	}
}
