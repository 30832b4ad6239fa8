/*
 * Builds the integers from "from" up to, but not including, "to", optionally reordered by Shuffle.
 */
using System;

public static class MathUtils
{
	public static int[] Range(int from, int to)
	{
		// Range(2, 5) gives {2, 3, 4}; equal bounds give an empty array.
		int[] array = new int[to - from];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = from + i;
		}
		return array;
	}

	public static int[] MixedNumbers(int from, int to)
	{
		int[] array = MathUtils.Range(from, to);
		array.Shuffle();
		return array;
	}
}
