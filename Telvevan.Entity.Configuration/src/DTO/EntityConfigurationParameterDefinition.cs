/*
 * Declares a configuration parameter, its editing flags, allowed options and nested child
 * definitions; the mapper turns each into the caller-facing parameter model.
 */
namespace Telvevan.Entity.Configuration.DTO;

public class EntityConfigurationParameterDefinition(int configurationParameterType, bool isMandatory = false, bool isInternal = false)
{
	public int ConfigurationParameterType { get; } = configurationParameterType;

	/// <summary>
	/// Left unset, this is Text, the enum's zero member.
	/// </summary>
	public EntityConfigurationParameterValueType ValueType { get; init; }

	public bool IsMandatory { get; } = isMandatory;

	/// <summary>
	/// The mapper drops definitions with this flag unless keepInternal is true.
	/// </summary>
	public bool IsInternal { get; } = isInternal;

	public bool IsInitOnly { get; init; }

	public bool IsLockedAfterSave { get; init; }

	public bool IsReadOnly { get; init; }

	public EntityConfigurationParameterValueDefinition[] Values { get; init; } = [];

	public EntityConfigurationParameterDefinition[] Parameters { get; init; } = [];
}
