/*
 * Provides equality comparers for floating-point types that treat numbers as equal after rounding
 * to a fixed count of decimals. WithDecimals caches instances by type and decimal count, so
 * repeated calls with the same count return the same comparer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Numerics;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Common.Comparers;

public partial class RoundedNumberEqualityComparer<T> : IEqualityComparer<T> where T : IFloatingPoint<T> {

	public static RoundedNumberEqualityComparer<T> WithDecimals(int decimals) {
		return _instances.GetOrAdd((typeof(T), decimals), @add => new RoundedNumberEqualityComparer<T>(@add.Item2));
	}

	private static readonly ConcurrentDictionary<(Type, int), RoundedNumberEqualityComparer<T>>		_instances;

	private readonly int 																			_decimals;

	static RoundedNumberEqualityComparer () {
		_instances = [];
	}

	public RoundedNumberEqualityComparer(int decimals) {
		_decimals = decimals;
	}

	public int GetHashCode([DisallowNull] T obj) {
		// Hashes the rounded value, so 1.004 and 0.996 with 2 decimals both round to 1.00 and get
		// the same hash.
		return EqualityComparer<T>.Default.GetHashCode(T.Round(obj, _decimals));
	}
} //class RoundedNumberEqualityComparer
