/*
 * Tests the helpers over EntityConfigurationValue lists. They read a list parameter's identifier,
 * group the remaining rows by GroupId, read typed values through an optional validator, and
 * flatten trees of parameter definitions.
 */
using Telvevan.Entity.Configuration.DTO;
using Telvevan.Entity.Configuration.Helpers;

namespace MinoLix.Tests.EntityConfiguration;

public class EntityConfigurationHelperTests
{
	[Fact]
	public void GroupedValues_SplitPerSubgroupAndReadAsValidatedInts()
	{
		// As DeviceManager reads a mapping list: list parameter 1, parameters 2 and 3 in each group.
		List<EntityConfigurationValue> values =
		[
			Value(3, "01.02", "x"),
			Value(2, "01.02", "6"),
			Value(1, null, "01"),
			Value(2, "01.01", "5"),
			Value(3, "01.01", "0"),
		];

		// The type 1 row, with a null GroupId, supplies "01". The other rows come back grouped by
		// GroupId, with "01.01" first even though "01.02" appears first in the input.
		var groups = values.GetGroupedEntityConfigurationValues(1, out var listIdentifier).ToArray();

		Assert.Equal("01", listIdentifier);
		Assert.Equal(["01.01", "01.02"], groups.Select(group => group.Key));
		Assert.True(groups[0].TryGetConfigurationValue(2, out int id, validate: EntityConfigurationHelper.PositiveNumberValidator));
		Assert.Equal(5, id);
		// 0 fails the positive validator but passes a non-negative one.
		Assert.False(groups[0].TryGetConfigurationValue(3, out int _, validate: EntityConfigurationHelper.PositiveNumberValidator));
		Assert.True(groups[0].TryGetConfigurationValue(3, out int _, validate: value => value >= 0));
		// Not an int, and absent.
		Assert.False(groups[1].TryGetConfigurationValue(3, out int _));
		Assert.False(groups[1].TryGetConfigurationValue(4, out int _));
		// With no type 4 row there are no groups and no list identifier.
		Assert.Empty(values.GetGroupedEntityConfigurationValues(4, out var missingListIdentifier));
		Assert.Null(missingListIdentifier);
	}

	[Fact]
	public void LinearizeParameterDefinitions_AppendsFolderChildrenAfterSiblings()
	{
		EntityConfigurationParameterDefinition folder = new(1) { ValueType = EntityConfigurationParameterValueType.Folder, Parameters = [new(2), new(3)] };

		var definitions = EntityConfigurationHelper.LinearizeParameterDefinitions([new(0), folder, new(4)]);

		// Trace: the top level gives 0, 1 and 4, and then the folder's children 2 and 3 are
		// appended.
		Assert.Equal([0, 1, 4, 2, 3], definitions.Select(definition => definition.ConfigurationParameterType));
	}

	private static EntityConfigurationValue Value(int type, string? groupId, string value)
		=> new() { ConfigurationParameterType = type, GroupId = groupId, Value = value };
}
