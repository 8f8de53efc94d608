/*
 * Checks how CheckChangesHelper turns old and new objects or lists into a tree of change records:
 * a group per list, an item per matched element, and a value per changed member, added element or
 * removed element. The first two tests use library types matched by a key selector. The third uses
 * a hand-written contract to show that a member's comparer decides equality, both for single
 * members and for lists with additions and removals.
 */
using Telvevan.CheckChanges;
using Telvevan.Entity.Configuration.DTO;
using Telvevan.Entity.Mappings.Models;

namespace MinoLix.Tests.CheckChanges;

public class CheckChangesTests
{
	[Fact]
	public void EntityMappings_ReportBaseAndDerivedMemberChangesOfMatchedItems()
	{
		// Against the new mapping: Description changes, StringValue goes to null,
		// ConfigurationValueId goes from unset to 5, the id list is reordered and BoolValue is
		// equal.
		var old = new SingleEntityMapping { EntityMappingId = 1, Description = "a", StringValue = "x", BoolValue = true, ConfigurationValueIds = [1, 2] };
		var @new = new SingleEntityMapping { EntityMappingId = 1, Description = "b", BoolValue = true, ConfigurationValueId = 5, ConfigurationValueIds = [2, 1] };
		var changes = new List<CheckChangesChangeData>();

		// The new list comes before the old one, and items are matched by EntityMappingId, so the
		// one pair gives one item.
		CheckChangesHelper.CompareListsCheckableForChanges(changes, "Mappings", [@new], [old], m => m.EntityMappingId);

		// One group for "Mappings" holding one item for the matched id.
		var item = Assert.IsType<CheckChangesChangeDataItem>(Assert.Single(Assert.IsType<CheckChangesChangeDataGroup>(Assert.Single(changes)).Changes));
		Assert.Equal("[1]", item.Identifier);
		// BoolValue is equal; without CheckForAdditionsAndRemovals a reordered id list is a change.
		Assert.Equal(["Description", "StringValue", "ConfigurationValueId", "ConfigurationValueIds"], item.Changes.Select(c => c.Identifier));
		// Index 1 is StringValue; a member cleared to null is a value with Old set and New null.
		var removed = Assert.IsType<CheckChangesChangeDataValue>(item.Changes[1]);
		Assert.Equal("x", removed.Old.Value);
		Assert.Null(removed.New);
		// The prefix is put in front of each member identifier.
		Assert.Equal("p.Description", @new.CheckChanges(old, "p.").Changes[0].Identifier);
		Assert.False(new EntityMappingSerializableValue { StringValue = "s" }.CheckChanges(new() { StringValue = "s" }).HasChanges);
	}

	[Fact]
	public void ConfigurationValues_ReportChangedAddedAndRemovedItems()
	{
		// Builds a Text value whose ConfigurationParameterType is the key the lists are matched
		// on.
		static EntityConfigurationValue Value(int type, string value) => new() { ConfigurationParameterType = type, ValueType = EntityConfigurationParameterValueType.Text, Value = value };
		var changes = new List<CheckChangesChangeData>();

		// Key 1 is equal, key 2 changes "b" to "B", key 3 exists only in the old list and key 4
		// only in the new one.
		CheckChangesHelper.CompareListsCheckableForChanges(changes, "Values", [Value(1, "a"), Value(2, "B"), Value(4, "d")], [Value(1, "a"), Value(2, "b"), Value(3, "c")], v => v.ConfigurationParameterType);

		var group = Assert.IsType<CheckChangesChangeDataGroup>(Assert.Single(changes));
		// Here the changed item comes first, then the addition and then the removal; unchanged key
		// 1 gives no entry.
		Assert.Equal(["[2]", "[+]", "[-]"], group.Changes.Select(c => c.Identifier));
		var changed = Assert.IsType<CheckChangesChangeDataItem>(group.Changes[0]);
		// The item's AdditionalData carries the matched element's ConfigurationParameterType.
		Assert.Equal(2, changed.AdditionalData["ConfigurationParameterType"]);
		var value = Assert.IsType<CheckChangesChangeDataValue>(Assert.Single(changed.Changes));
		// The comparison is case-sensitive, so "b" to "B" counts as a change.
		Assert.Equal(("b", "B"), (value.Old.Value, value.New.Value));
		// Added and removed entries carry the whole element as their New or Old value.
		Assert.Equal("d", ((EntityConfigurationValue)((CheckChangesChangeDataValue)group.Changes[1]).New.Value).Value);
		Assert.Equal("c", ((EntityConfigurationValue)((CheckChangesChangeDataValue)group.Changes[2]).Old.Value).Value);

		// A list going from null to empty is no change; from null to items it is one value.
		changes.Clear();
		// An empty new list against a null old list gives no change at all.
		CheckChangesHelper.CompareListsCheckableForChanges(changes, "Values", Array.Empty<EntityConfigurationValue>(), null, v => v.ConfigurationParameterType);
		Assert.Empty(changes);
		CheckChangesHelper.CompareListsCheckableForChanges(changes, "Values", [Value(1, "a")], null, v => v.ConfigurationParameterType);
		Assert.NotNull(Assert.IsType<CheckChangesChangeDataValue>(Assert.Single(changes)).New);
	}

	[Fact]
	public void RoundedComparerType_IgnoresDifferencesBelowItsDecimals()
	{
		var old = new Priced { Amount = 10.001m, Rates = [1.001m, 3m] };

		// 10.004 and 10.001 both round to 10.00, and 1.004 and 1.001 both round to 1.00, so
		// nothing changes.
		Assert.False(new Priced { Amount = 10.004m, Rates = [1.004m, 3m] }.CheckChanges(old).HasChanges);

		// Amount 10.01 against 10.00 is a change; Rates [1.004, 2] against [1.001, 3] differ in
		// one element each.
		var changes = new Priced { Amount = 10.01m, Rates = [1.004m, 2m] }.CheckChanges(old).Changes;
		Assert.Equal(["Amount", "Rates"], changes.Select(c => c.Identifier));
		// 1.004 matches 1.001 when both round to 1.00, so only 2 is added and 3 removed.
		var rates = Assert.IsType<CheckChangesChangeDataGroup>(changes[1]).Changes.Cast<CheckChangesChangeDataValue>();
		// The (object) cast makes the expected tuples (string, object), matching the boxed Value
		// of the records.
		Assert.Equal([("[+]", (object)2m), ("[-]", 3m)], rates.Select(c => (c.Identifier, (c.New ?? c.Old).Value)));
	}

	/// <summary>
	/// A contract with rounded members, its members written as the CheckChanges generator emits them.
	/// </summary>
	[CheckChangesContract]
	private sealed class Priced : ICheckableForChanges<Priced>
	{
		/// <summary>
		/// The attribute mirrors the generator input; the comparison itself comes from the comparer
		/// passed in CheckChanges.
		/// </summary>
		[CheckChangesMember(ComparerType = typeof(DecimalTwoDigitsEqualityComparer))]
		public decimal Amount { get; init; }

		/// <summary>
		/// CheckForAdditionsAndRemovals corresponds to the true argument of CompareListsPrimitive
		/// below.
		/// </summary>
		[CheckChangesMember(ComparerType = typeof(DecimalTwoDigitsEqualityComparer), CheckForAdditionsAndRemovals = true)]
		public decimal[] Rates { get; init; } = [];

		public Dictionary<string, object> CheckChangesAdditionalData => new();

		/// <summary>
		/// Identifiers are built from the prefix plus the member name, so nested contracts can pass
		/// their own path as the prefix.
		/// </summary>
		public CheckChangesResult CheckChanges(Priced oldToCheck, string? prefix = null)
		{
			var changes = new List<CheckChangesChangeData>();
			CheckChangesHelper.ComparePrimitiveOrObject(changes, $"{prefix}{nameof(Amount)}", Amount, oldToCheck.Amount, new DecimalTwoDigitsEqualityComparer());
			CheckChangesHelper.CompareListsPrimitive(changes, $"{prefix}{nameof(Rates)}", Rates, oldToCheck.Rates, true, new DecimalTwoDigitsEqualityComparer());
			return new CheckChangesResult(changes);
		}
	}
}
