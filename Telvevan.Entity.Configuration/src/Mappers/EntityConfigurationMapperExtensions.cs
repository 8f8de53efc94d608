/*
 * Maps parameter definitions to caller-facing parameters, recursing through child Parameters so
 * the whole tree is copied, and drops internal definitions at every level unless keepInternal is
 * true.
 */
using Telvevan.Entity.Configuration.DTO;

namespace Telvevan.Entity.Configuration.Mappers;

public static class EntityConfigurationMapperExtensions
{
	/// <summary>
	/// An internal definition is dropped with its whole subtree: with keepInternal false, [A
	/// internal, B with internal child C] maps to just B with no children.
	/// </summary>
	public static EntityConfigurationParameter[] ToManagerModels(this IEnumerable<EntityConfigurationParameterDefinition> source, bool keepInternal) =>
		source
			.Where(configurationParameterDefinition => keepInternal || !configurationParameterDefinition.IsInternal)
			.Select(configurationParameterDefinition => configurationParameterDefinition.ToManagerModel(keepInternal))
			.ToArray();

	/// <summary>
	/// Called directly, this maps the given definition even if it is internal; only its children
	/// are filtered, and IsInternal itself is not copied.
	/// </summary>
	public static EntityConfigurationParameter ToManagerModel(this EntityConfigurationParameterDefinition source, bool keepInternal) => new()
	{
		ConfigurationParameterType = source.ConfigurationParameterType,
		ValueType = source.ValueType,
		IsMandatory = source.IsMandatory,
		IsLockedAfterSave = source.IsLockedAfterSave,
		IsInitOnly = source.IsInitOnly,
		IsReadOnly = source.IsReadOnly,
		Values = source.Values.Select(configurationParameterDefinitionValue => new EntityConfigurationParameterValue()
		{
			Description = configurationParameterDefinitionValue.Description,
			Value = configurationParameterDefinitionValue.Value
		}).ToArray(),
		Parameters = source.Parameters.ToManagerModels(keepInternal)
	};
}
