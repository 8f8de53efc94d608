/*
 * Tests an entity's ObsoleteDate against today's UTC date; for every input the two methods return
 * opposite results.
 */
using Telvevan.MVVM.Abstractions;

namespace Telvevan.MVVM.Extensions;

public static class IObsoleteEntityExtensions
{
    public static bool IsNotObsolete(this IObsoleteEntity obsoleteEntity)
    {
        // No date means never obsolete; a date equal to today's UTC date already counts as
        // obsolete, and only a later date keeps the entity current.
        return !obsoleteEntity.ObsoleteDate.HasValue
            || obsoleteEntity.ObsoleteDate > DateOnly.FromDateTime(DateTime.UtcNow);
    }

    public static bool IsObsolete(this IObsoleteEntity obsoleteEntity)
    {
        // DateTime.UtcNow is used, so near midnight the result can differ from one based on local
        // time.
        return obsoleteEntity.ObsoleteDate.HasValue
            && obsoleteEntity.ObsoleteDate <= DateOnly.FromDateTime(DateTime.UtcNow);
    }
}
