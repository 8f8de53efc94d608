using System.ComponentModel;
using System.Text.Json.Serialization;
using Telvevan.CheckChanges;

namespace Telvevan.Entity.Mappings.Models;

/// <summary>
/// The ICheckableForChanges members of the contract, as the CheckChanges generator would emit them:
/// the three value members are compared, in declaration order.
/// </summary>
public partial class EntityMappingSerializableValue
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [JsonIgnore]
    public virtual Dictionary<string, object> CheckChangesAdditionalData => new();

    public virtual CheckChangesResult CheckChanges(EntityMappingSerializableValue oldToCheck, string? prefix = null)
    {
        var changes = new List<CheckChangesChangeData>();

        CheckChangesHelper.ComparePrimitiveOrObject(changes, $"{prefix}{nameof(StringValue)}", StringValue, oldToCheck.StringValue);
        CheckChangesHelper.ComparePrimitiveOrObject(changes, $"{prefix}{nameof(BoolValue)}", BoolValue, oldToCheck.BoolValue);
        CheckChangesHelper.ComparePrimitiveOrObject(changes, $"{prefix}{nameof(ConfigValue)}", ConfigValue, oldToCheck.ConfigValue);

        return new CheckChangesResult(changes);
    }
}
