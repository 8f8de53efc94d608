using System.Numerics;

namespace Telvevan.Common.Comparers;

public partial class RoundedNumberEqualityComparer<T> {

	/// <summary>
	/// Two nulls are equal; otherwise both values are rounded to the configured decimals first.
	/// </summary>
	public bool Equals(T? x, T? y) {
		if (x is null || y is null)
			return x is null && y is null;
		return T.Round(x, _decimals) == T.Round(y, _decimals);
	}
} //class RoundedNumberEqualityComparer
