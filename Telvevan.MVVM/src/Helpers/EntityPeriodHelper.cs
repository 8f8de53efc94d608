using Telvevan.Common.Helpers;
using Telvevan.Common.Models;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Models;

namespace Telvevan.MVVM.Helpers;

/// <summary>
/// Provides helper methods for managing and processing collections of entity periods.
/// </summary>
public static class EntityPeriodHelper
{
    /// <summary>
    /// Merges overlapping or contiguous entity periods that share the same entity identifier into unified date ranges.
    /// </summary>
    /// <typeparam name="TEntityPeriod">The type of the entity period, which must implement <see cref="IEntityPeriod{TIdentifier}"/>.</typeparam>
    /// <typeparam name="TIdentifier">The type of the entity identifier used to group and compare periods.</typeparam>
    /// <param name="entityPeriods">The collection of entity periods to be consolidated.</param>
    /// <returns>A tuple containing the entity identifier and the merged date range result.</returns>
    public static (TIdentifier EntityId, DateRange Period)[] MergeEntityPeriods<TEntityPeriod, TIdentifier>(TEntityPeriod[] entityPeriods, int maxDaysGap = 0)
        where TEntityPeriod : IEntityPeriod<TIdentifier>
    {
        // Periods are grouped by entity, then each group's ranges are merged on their own, so
        // ranges of different entities never combine. Entities with no periods produce no rows.
        return entityPeriods
            .GroupBy(entityPeriod => entityPeriod.EntityId, entityPeriod => entityPeriod.Period)
            .SelectMany(dateRangesByEntityId => DateTimeHelper.MergeDateRanges(dateRangesByEntityId, maxDaysGap)
                .Select(mergedPeriod => (dateRangesByEntityId.Key, mergedPeriod)))
            .ToArray();
    }

    /// <summary>
    /// Splits valid periods into consecutive segments, each listing the distinct entities active
    /// over the whole segment. Days with no active entity produce no segment.
    /// </summary>
    public static EntitiesPeriod<TIdentifier>[] MergeEntitiesInOverlappingPeriods<TIdentifier>(IEnumerable<EntitiesPeriod<TIdentifier>> entitiesPeriods)
        where TIdentifier : IComparable, IConvertible, IEquatable<TIdentifier>
    {
        int? knownCount = null;
        if (entitiesPeriods.TryGetNonEnumeratedCount(out int count))
            knownCount = count;

        // A count known without enumeration avoids a needless Any call; otherwise Any starts one
        // extra enumeration of the sequence.
        if (knownCount == 0 || entitiesPeriods.Any() == false)
            return [];

        // 1. USIAMO IL BUILDER: Riserva direttamente il blocco di memoria necessario
        var validPeriods = knownCount.HasValue
            ? System.Collections.Immutable.ImmutableArray.CreateBuilder<EntitiesPeriod<TIdentifier>>(knownCount.Value)
            : System.Collections.Immutable.ImmutableArray.CreateBuilder<EntitiesPeriod<TIdentifier>>();

        foreach (var item in entitiesPeriods)
        {
            // Periods missing a bound, failing IsValid, or having no entities are dropped before
            // segmenting.
            if (item.Period.HasBothValues && item.Period.IsValid() && item.EntityIds.Length > 0)
            {
                validPeriods.Add(item);
            }
        }

        // Zero or one valid period needs no splitting and is returned as it is.
        if (validPeriods.Count <= 1)
        {
            return validPeriods.ToArray(); // Trasformazione finale veloce
        }

        // 2. BOUNDARIES: Uso ValueTuple (struct)
        var boundaries = validPeriods
            .Select(item => (Date: item.Period.Start!.Value, IsStart: true, item.EntityIds))
            .Concat(validPeriods.Select(item => (Date: item.Period.End!.Value.AddDays(1), IsStart: false, item.EntityIds)))
            .OrderBy(boundary => boundary.Date)
            .ThenBy(boundary => boundary.IsStart ? 1 : 0);

        var processedSegmentsBuilder = System.Collections.Immutable.ImmutableArray.CreateBuilder<EntitiesPeriod<TIdentifier>>();

        DateOnly? previousDate = null;
        var activeGroupIDs = new List<TIdentifier>();

        foreach (var boundary in boundaries)
        {
            DateOnly currentDate = boundary.Date;
            bool isStart = boundary.IsStart;
            TIdentifier[] entityIds = boundary.EntityIds;

            // A segment is emitted only when the date advances and some entity is active, so
            // boundaries sharing a date produce no empty segment.
            if (previousDate != null && previousDate < currentDate && activeGroupIDs.Count > 0)
            {
                processedSegmentsBuilder.Add(new EntitiesPeriod<TIdentifier>
                {
                    Period = new DateRange
                    {
                        Start = previousDate.Value,
                        End = currentDate.AddDays(-1)
                    },
                    EntityIds = [.. activeGroupIDs.Distinct()]
                });
            }

            // End boundaries sort before starts on the same date, so an entity ending the day
            // before another starts is removed first. Ends sit one day after the inclusive end,
            // which makes each segment End the boundary date minus one.
            if (isStart)
            {
                foreach (var id in entityIds)
                    activeGroupIDs.Add(id);
            }
            else
            {
                // Remove deletes one occurrence, so an id listed by two overlapping periods stays
                // active until both end.
                foreach (var id in entityIds)
                    activeGroupIDs.Remove(id);
            }

            previousDate = currentDate;
        }

        return processedSegmentsBuilder.ToArray();
    }
}
