/*
 * Holds one stored setting, tied to its parameter by type number and value kind, and set up for
 * change tracking through the CheckChanges attributes. The contract names the type number and
 * value kind, and only Value is marked as a tracked member.
 */
using Telvevan.CheckChanges;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace Telvevan.Entity.Configuration.DTO;

[CheckChangesContract(nameof(ConfigurationParameterType), nameof(ValueType))]
public partial class EntityConfigurationValue
{
	[CheckChangesDiscriminatorMember]
	public int ConfigurationParameterType { get; init; }
	public EntityConfigurationParameterValueType ValueType { get; init; }
	public string? GroupId { get; init; }
	[CheckChangesMember]
	public string? Value { get; set; }

	/// <summary>
	/// Builds a new dictionary on each read.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[JsonIgnore]
	public virtual Dictionary<string, object> CheckChangesAdditionalData =>
		new()
		{
			["ConfigurationParameterType"] = ConfigurationParameterType,
			["ValueType"] = ValueType
		};

	/// <summary>
	/// Builds the same two keys without an instance, so keys must stay identical to the property's.
	/// </summary>
	public static Dictionary<string, object> CreateCheckChangesAdditionalData(int configurationParameterType, EntityConfigurationParameterValueType valueType) =>
		new()
		{
			["ConfigurationParameterType"] = configurationParameterType,
			["ValueType"] = valueType
		};
}
