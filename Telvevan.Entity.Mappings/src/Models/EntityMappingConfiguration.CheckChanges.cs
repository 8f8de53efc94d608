using System.ComponentModel;
using System.Text.Json.Serialization;
using Telvevan.CheckChanges;

namespace Telvevan.Entity.Mappings.Models;

/// <summary>
/// The ICheckableForChanges members of the contract, as the CheckChanges generator would emit them:
/// only Description is compared; derived contracts override CheckChanges to add their members.
/// </summary>
public partial class EntityMappingConfiguration
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [JsonIgnore]
    public virtual Dictionary<string, object> CheckChangesAdditionalData => new();

    public virtual CheckChangesResult CheckChanges(EntityMappingConfiguration oldToCheck, string? prefix = null)
    {
        var changes = new List<CheckChangesChangeData>();

        CheckChangesHelper.ComparePrimitiveOrObject(changes, $"{prefix}{nameof(Description)}", Description, oldToCheck.Description);

        return new CheckChangesResult(changes);
    }
}
