/*
 * Pairs a set of comparable entity identifiers, which defaults to an empty array, with a date
 * range.
 */
using Telvevan.Common.Models;

namespace Telvevan.MVVM.Models
{
    public class EntitiesPeriod<TIdentifier> where TIdentifier : IComparable, IConvertible, IEquatable<TIdentifier>
    {
        public TIdentifier[] EntityIds { get; set; } = [];
        public DateRange Period { get; set; }
    }
}
