/*
 * Pairs an entity identifier with the date range it applies to, both read-only.
 */
using Telvevan.Common.Models;

namespace Telvevan.MVVM.Abstractions;

public interface IEntityPeriod<TIdentifier>
{
    TIdentifier EntityId { get; }

    DateRange Period { get; }
}
