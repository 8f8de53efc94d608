using Telvevan.CheckChanges;

namespace Telvevan.Entity.Configuration.DTO;

/// <summary>
/// The rest of the contract, as the CheckChanges generator would emit it beside the hand-written
/// CheckChangesAdditionalData: only Value is compared.
/// </summary>
public partial class EntityConfigurationValue : ICheckableForChanges<EntityConfigurationValue>
{
	public virtual CheckChangesResult CheckChanges(EntityConfigurationValue oldToCheck, string? prefix = null)
	{
		var changes = new List<CheckChangesChangeData>();

		CheckChangesHelper.ComparePrimitiveOrObject(changes, $"{prefix}{nameof(Value)}", Value, oldToCheck.Value);

		return new CheckChangesResult(changes);
	}
}
