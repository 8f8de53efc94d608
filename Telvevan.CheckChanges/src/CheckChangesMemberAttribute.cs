/*
 * Declares per-property options as an attribute and provides three decimal equality comparers.
 * Each comparer forwards both equality and hashing to a rounded-number comparer set to 8, 4 or 2
 * decimals.
 */
using System;
using System.Collections.Generic;
using Telvevan.Common.Comparers;

namespace Telvevan.CheckChanges
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CheckChangesMemberAttribute : Attribute
    {
        public bool IsAssociation { get; set; }

        /// <summary>
        /// Holds a Type rather than an instance; the comparers below have parameterless
        /// constructors, so they can be created from such a Type alone.
        /// </summary>
        public Type ComparerType { get; set; }

        public bool CheckForAdditionsAndRemovals { get; set; }
    }

    /// <summary>
    /// Wraps a single comparer instance that is built once per object and reused for every call.
    /// </summary>
    public sealed class DecimalEightDigitsEqualityComparer : IEqualityComparer<decimal>
    {
        private readonly RoundedNumberEqualityComparer<decimal> _comparer;

        public DecimalEightDigitsEqualityComparer()
        {
            _comparer = RoundedNumberEqualityComparer<decimal>.WithDecimals(8);
        }

        public bool Equals(decimal x, decimal y)
        {
            return _comparer.Equals(x, y);
        }

        /// <summary>
        /// Hashing goes through the same wrapped comparer as Equals, which hash-based matching,
        /// such as the HashSet in CompareListsPrimitive, needs in order to find values that compare
        /// as equal.
        /// </summary>
        public int GetHashCode([System.Diagnostics.CodeAnalysis.DisallowNull] decimal obj)
        {
            return _comparer.GetHashCode(obj);
        }
    }

    public sealed class DecimalFourDigitsEqualityComparer : IEqualityComparer<decimal>
    {
        private readonly RoundedNumberEqualityComparer<decimal> _comparer;

        public DecimalFourDigitsEqualityComparer()
        {
            _comparer = RoundedNumberEqualityComparer<decimal>.WithDecimals(4);
        }

        public bool Equals(decimal x, decimal y)
        {
            return _comparer.Equals(x, y);
        }

        public int GetHashCode([System.Diagnostics.CodeAnalysis.DisallowNull] decimal obj)
        {
            return _comparer.GetHashCode(obj);
        }
    }

    public sealed class DecimalTwoDigitsEqualityComparer : IEqualityComparer<decimal>
    {
        private readonly RoundedNumberEqualityComparer<decimal> _comparer;

        public DecimalTwoDigitsEqualityComparer()
        {
            _comparer = RoundedNumberEqualityComparer<decimal>.WithDecimals(2);
        }

        public bool Equals(decimal x, decimal y)
        {
            return _comparer.Equals(x, y);
        }

        public int GetHashCode([System.Diagnostics.CodeAnalysis.DisallowNull] decimal obj)
        {
            return _comparer.GetHashCode(obj);
        }
    }
}
