/*
 * Finds the first index where one span occurs inside another by scanning for the first search
 * element and then comparing the rest in place. The overload with a length restricts the scan to
 * that prefix of the sequence.
 */
using System;
using System.Collections.Generic;

namespace Telvevan.Common.Helpers
{
	public static class SequenceHelper
	{
		public static int Search<T> (in ReadOnlySpan<T> sequence, in ReadOnlySpan<T> search)
		{
			return Search(in sequence, in search, sequence.Length);
		}

		public static int Search<T> (in ReadOnlySpan<T> sequence, in ReadOnlySpan<T> search, int haystackLength)
		{
			if (sequence.Length == 0)
			{
				return -1;
			}

			if (search.Length == 0)
			{
				return -1;
			}

			if (search.Length > sequence.Length)
			{
				return -1;
			}

			// The empty-input checks run first, so empty spans return -1 instead of throwing.
			if (haystackLength > sequence.Length || haystackLength < 1)
			{
				throw new ArgumentException("Length must be between 1 and the length of the haystack.");
			}

			EqualityComparer<T> comparer = EqualityComparer<T>.Default;

			int index;
			// The last start index where the whole search still fits, e.g. haystackLength 10 and
			// search length 3 give 7. A search longer than the prefix makes this negative, so the
			// loop never runs and -1 is returned.
			int limit = haystackLength - search.Length;
			T firstToken = search[0];

			for (index = 0; index <= limit; index += 1)
			{
				if (comparer.Equals(sequence[index], firstToken))
				{
					int j = 1;

					while (true)
					{
						if (j == search.Length)
						{
							return index;
						}
						else if (!comparer.Equals(sequence[index + j], search[j]))
						{
							break;
						}

						j++;
					}
				}
			}

			return -1;
		}
	}
}
