namespace Telvevan.Components.RuleBuilder;

public partial class HexeRuleBuilder<
    TRuleModel,
    TConditionType,
    TIdentifier >
{
	/// <summary>
	/// Finds, depth-first, the sibling list owned by the group with the given Id; the root list
	/// has the default Id. Returns null when no group has it.
	/// </summary>
	private static RulesGroup? SearchRulesGroupById(RulesGroup rulesGroup, TIdentifier? groupId)
	{
		if (EqualityComparer<TIdentifier?>.Default.Equals(rulesGroup.GroupId, groupId))
			return rulesGroup;

		foreach (var ruleRenderItem in rulesGroup)
		{
			if (ruleRenderItem.RuleGroup is not null && SearchRulesGroupById(ruleRenderItem.RuleGroup, groupId) is { } foundRulesGroup)
				return foundRulesGroup;
		}

		return null;
	}

	/// <summary>
	/// Finds, depth-first, the node of the rule with the given Id; group nodes never match.
	/// </summary>
	private static RuleRenderItem? SearchRuleById(RulesGroup rulesGroup, TIdentifier ruleId)
	{
		foreach (var ruleRenderItem in rulesGroup)
		{
			if (ruleRenderItem.Rule is not null && EqualityComparer<TIdentifier?>.Default.Equals(ruleRenderItem.Id, ruleId))
				return ruleRenderItem;

			if (ruleRenderItem.RuleGroup is not null && SearchRuleById(ruleRenderItem.RuleGroup, ruleId) is { } foundRuleRenderItem)
				return foundRuleRenderItem;
		}

		return null;
	}
}
