/*
 * Checks RoundedNumberEqualityComparer: one cached instance per count of decimals, with equality
 * and hashing done on the rounded value.
 */
using Telvevan.Common.Comparers;

namespace MinoLix.Tests.Common;

public class RoundedNumberEqualityComparerTests
{
	[Fact]
	public void ValuesEqualAfterRounding_AreEqualAndHashAlike()
	{
		var comparer = RoundedNumberEqualityComparer<double>.WithDecimals(2);
		Assert.Same(comparer, RoundedNumberEqualityComparer<double>.WithDecimals(2));
		// 1.004 and 0.996 both round to 1.00, while 1.006 rounds to 1.01.
		Assert.True(comparer.Equals(1.004, 0.996));
		Assert.False(comparer.Equals(1.004, 1.006));
		Assert.Equal(comparer.GetHashCode(1.004), comparer.GetHashCode(0.996));

		// 1.001 and 0.999 give 1.00, and 2.5 and 2.499 give 2.50, leaving two entries.
		Assert.Equal(2, new HashSet<double>([1.001, 0.999, 2.5, 2.499], comparer).Count);
		// With zero decimals, 2.4 and 1.5 both round to 2.
		Assert.True(RoundedNumberEqualityComparer<decimal>.WithDecimals(0).Equals(2.4m, 1.5m));
	}
}
