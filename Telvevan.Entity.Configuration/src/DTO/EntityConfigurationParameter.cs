/*
 * One configuration parameter as handed to callers, with its type number, value kind, editing
 * flags, allowed options and child parameters forming a tree.
 */
namespace Telvevan.Entity.Configuration.DTO;

public class EntityConfigurationParameter
{
	public required int ConfigurationParameterType { get; init; }
	public required EntityConfigurationParameterValueType ValueType { get; init; }
	public required bool IsMandatory { get; init; }
	public required bool IsInitOnly { get; init; }
	public required bool IsLockedAfterSave { get; init; }
	public required bool IsReadOnly { get; init; }
	/// <summary>
	/// Every member is required, so an object initializer always replaces these empty-array
	/// defaults.
	/// </summary>
	public required EntityConfigurationParameterValue[] Values { get; init; } = [];
	public required EntityConfigurationParameter[] Parameters { get; init; } = [];
}
