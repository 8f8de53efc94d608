/*
 * Removes EF Core's ForeignKeyIndexConvention from the eight convention lists where it can be
 * registered, so the model builder stops adding an index for each foreign key by itself. The
 * passed ConventionSet is changed in place and then returned, so calls can be chained. Each list
 * is handled by the same helper, which takes the matching conventions and a callback that removes
 * one of them from that specific list.
 */
using Microsoft.EntityFrameworkCore.Metadata.Conventions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Telvevan.Database.Helpers;

public static class ConventionSetBuilderHelper
{
    public static ConventionSet RemoveFKIndexConventions(ConventionSet conventionSet)
    {
        IndexRemove(conventionSet.ForeignKeyAddedConventions.OfType<ForeignKeyIndexConvention>(), conventionToRemove => conventionSet.ForeignKeyAddedConventions.Remove(conventionToRemove));
        IndexRemove(conventionSet.ForeignKeyRemovedConventions.OfType<ForeignKeyIndexConvention>(), conventionToRemove => conventionSet.ForeignKeyRemovedConventions.Remove(conventionToRemove));
        IndexRemove(conventionSet.KeyAddedConventions.OfType<ForeignKeyIndexConvention>(), conventionToRemove => conventionSet.KeyAddedConventions.Remove(conventionToRemove));
        IndexRemove(conventionSet.KeyRemovedConventions.OfType<ForeignKeyIndexConvention>(), conventionToRemove => conventionSet.KeyRemovedConventions.Remove(conventionToRemove));
        IndexRemove(conventionSet.EntityTypeBaseTypeChangedConventions.OfType<ForeignKeyIndexConvention>(), conventionToRemove => conventionSet.EntityTypeBaseTypeChangedConventions.Remove(conventionToRemove));
        IndexRemove(conventionSet.ForeignKeyPropertiesChangedConventions.OfType<ForeignKeyIndexConvention>(), conventionToRemove => conventionSet.ForeignKeyPropertiesChangedConventions.Remove(conventionToRemove));
        IndexRemove(conventionSet.ForeignKeyUniquenessChangedConventions.OfType<ForeignKeyIndexConvention>(), conventionToRemove => conventionSet.ForeignKeyUniquenessChangedConventions.Remove(conventionToRemove));
        IndexRemove(conventionSet.ModelFinalizingConventions.OfType<ForeignKeyIndexConvention>(), conventionToRemove => conventionSet.ModelFinalizingConventions.Remove(conventionToRemove));

        return conventionSet;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void IndexRemove(IEnumerable<ForeignKeyIndexConvention> foreignKeyIndexConventions, Action<ForeignKeyIndexConvention> remove)
    {
        // ToArray takes a snapshot first, because OfType lazily walks the very list the callback
        // removes from, and changing it mid-walk would break the enumeration.
        foreach (var conventionToRemove in foreignKeyIndexConventions.ToArray())
        {
            remove(conventionToRemove);
        }
    }
}
