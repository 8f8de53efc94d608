/*
 * Extends the base check with the mapping's value members, appending their differences to the
 * Changes list of the base result, after Description and under the same prefix.
 */
using Telvevan.CheckChanges;

namespace Telvevan.Entity.Mappings.Models;

/// <summary>
/// Adds the value members to the base contract's check; the older instance must be a
/// SingleEntityMapping too.
/// </summary>
public partial class SingleEntityMapping
{
    public override CheckChangesResult CheckChanges(EntityMappingConfiguration oldToCheck, string? prefix = null)
    {
        var result = base.CheckChanges(oldToCheck, prefix);
        // The cast throws InvalidCastException when the older instance is a different
        // EntityMappingConfiguration subtype, so both sides must be SingleEntityMapping.
        var old = (SingleEntityMapping)oldToCheck;

        CheckChangesHelper.ComparePrimitiveOrObject(result.Changes, $"{prefix}{nameof(StringValue)}", StringValue, old.StringValue);
        CheckChangesHelper.ComparePrimitiveOrObject(result.Changes, $"{prefix}{nameof(BoolValue)}", BoolValue, old.BoolValue);
        CheckChangesHelper.ComparePrimitiveOrObject(result.Changes, $"{prefix}{nameof(ConfigurationValueId)}", ConfigurationValueId, old.ConfigurationValueId);
        // The id list goes through the list helper for primitives.
        CheckChangesHelper.CompareListsPrimitive(result.Changes, $"{prefix}{nameof(ConfigurationValueIds)}", ConfigurationValueIds, old.ConfigurationValueIds);

        return result;
    }
}
