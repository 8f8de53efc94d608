/*
 * Keeps the rule builder's working tree of RuleRenderItem objects, built from the Rules parameter,
 * and performs every edit on it. Each action finds the item's enclosing list, changes it,
 * recomputes levels and PositionFlags, and re-renders. It then calls NotifyRulesChangedAsync,
 * which flattens the tree back into TRuleModel objects with fresh Order values and raises
 * RulesChanged. Creating a rule takes two steps: the create methods store a draft selection and
 * the target group's id and raise OnSelectedItem, and the host later commits the edited model
 * through AddOrUpdateRuleAsync. The fields marked for preservation are restored and stored under a
 * key derived from the cascading parent state handler.
 */
using System.Numerics;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.DropdownMenus;
using Telvevan.Components.Helpers;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Skeleton;
using Telvevan.Components.Typography;
using Telvevan.Components.Dividers;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.RuleBuilder;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeRuleBuilder<
    TRuleModel,
    TConditionType,
    TIdentifier > : ComponentBase
    where TRuleModel : class, IHexeRuleBuilderRule<TConditionType, TRuleModel>, IIdentificable<TIdentifier>, new()
    where TConditionType : struct, Enum
    where TIdentifier : INumber<TIdentifier>
{
	/// <summary>
	/// Used both as a CSS duration variable on each rule row and as the Task.Delay in
	/// RemoveFadeOutAnimationAsync, so the fade runs before the tree changes.
	/// </summary>
	public const int ANIMATION_DURATION = 250;

	/// <summary>
	/// Matched by cascade name; while it is true, BuildRenderTree draws only skeletons.
	/// </summary>
	[CascadingParameter(Name = nameof(IsLoading))]
	public bool IsLoading { get; set; }

	[CascadingParameter] public ITelleVotateHandler? ParentStateHandler { get; set; }

	/// <summary>
	/// Selection and pending-creation state; these fields are marked with PreserveState for the
	/// state service calls in OnParentStateHandlerChanged.
	/// </summary>
	[PreserveState] private readonly ComponentStateReference<RuleRenderItem?> _selectedRuleRenderItem;
	[PreserveState] private readonly ComponentStateReference<RuleRenderItem?> _newGroupRuleRenderItem;
	/// <summary>
	/// Group id recorded by the create methods and read when the draft is committed; reset to
	/// default after insertion.
	/// </summary>
	[PreserveState] private readonly ComponentStateReference<TIdentifier?> _createOperationRuleGroupId;
	[PreserveState] private readonly ComponentStateReference<TIdentifier?> _tempRuleId;

	/// <summary>
	/// Not marked for preservation; it is rebuilt from Rules whenever that parameter changes.
	/// </summary>
	private readonly ComponentStateReference<RulesGroup> _ruleRenderItems;
	/// <summary>
	/// Set only by the show-more button and never reset, so once expanded the root list stays
	/// expanded.
	/// </summary>
	private bool _showAllRules;

	/// <summary>
	/// Filled in OnConfigurationChanged; ToDictionary throws if two configured types share a Value.
	/// </summary>
	private Dictionary<TConditionType, RenbetiaConditionsTypeDefinition<TConditionType>> _conditionTypeDefinitions = null!;
	/// <summary>
	/// Maps a rule Id to its animation class; an entry exists only during the fade in
	/// RemoveFadeOutAnimationAsync.
	/// </summary>
	private readonly Dictionary<TIdentifier, string?> _ruleRulesAnimationsClass = [];
	private readonly EqualityComparer<TIdentifier> _defaultIdentifierEqualityComparer = EqualityComparer<TIdentifier>.Default;
	private readonly IStringLocalizer<Resources.Translations> _stringLocalizer;
	
	/// <summary>
	/// The localizer arrives by constructor injection. Each state reference starts empty, and the
	/// tree starts as an empty root group.
	/// </summary>
	public HexeRuleBuilder(IStringLocalizer<Resources.Translations> stringLocalizer)
	{
		_stringLocalizer = stringLocalizer;
		_selectedRuleRenderItem = new(null);
		_newGroupRuleRenderItem = new(null);
		_createOperationRuleGroupId = new(default);
		_tempRuleId = new(default);
		_ruleRenderItems = new(new RulesGroup());
	}

	/// <summary>
	/// One node of the working tree. Items built here set either Rule (a plain rule) or RuleGroup
	/// (a nested group). Level and Position are rewritten by UpdateRulesPositionFlags after each
	/// structural change.
	/// </summary>
	private class RuleRenderItem
	{
		public TRuleModel? Rule { get; set; }
		public RulesGroup? RuleGroup { get; set; }
		public TConditionType ConditionType { get; set; }
		public TIdentifier? Id { get; set; }
		public PositionFlags Position { get; set; } = PositionFlags.None;
		public int Level { get; set; }
	}

	/// <summary>
	/// Bit flags combined per item; a lone item has IsFirst | IsLast (value 3). The render menus
	/// read them to decide which move entries to show.
	/// </summary>
	[Flags]
	private enum PositionFlags
	{
		None = 0,
		IsFirst = 1,
		IsLast = 2,
		HasGroupBefore = 4,
		HasGroupAfter = 8,
	}

	/// <summary>
	/// A list of items plus the Id of the model that owns it (default for the root) and that
	/// owner's IsDisabled.
	/// </summary>
	private class RulesGroup : List<RuleRenderItem>
	{
		public TIdentifier? GroupId { get; set; }

		public bool IsDisabled { get; set; }
	}

	/// <summary>
	/// These values are passed as int Ids to the split button items.
	/// </summary>
	private enum HexeRuleBuilderAddButtonItem
	{
		AddItem = 1,
		AddGroup = 2
	}

	[ObserveParameterChange(nameof(Configuration))]
	private void OnConfigurationChanged(RenbetiaRuleBuilderConfiguration<TConditionType> prevConfiguration)
	{
		// Rebuilds the lookup of definitions by condition value, used for the type labels,
		// whenever Configuration changes.
		_conditionTypeDefinitions = Configuration.ConditionsTypes.ToDictionary(condition => condition.Value);
	}

	[ObserveParameterChange(nameof(Rules))]
	private void OnRulesChanged(List<TRuleModel>? prevRules)
	{
		// GetRuleRenderItems leaves Position at None, so the flags are computed right after
		// rebuilding; the root gets a default GroupId.
		_ruleRenderItems.Set(GetRuleRenderItems(Rules!, default!));
		UpdateRulesPositionFlags();
	}

	[ObserveParameterChange(nameof(ParentStateHandler))]
	private void OnParentStateHandlerChanged(ITelleVotateHandler? prevParentStateHandler)
	{
		if (ParentStateHandler != null)
		{
			// The key combines the parent's StoreKey with Name; for example, StoreKey "p" and Name
			// "r" give "p_rlb_r". Builders under one handler therefore need distinct names.
			// Restore runs before store for the same key.
			var storageKey = $"{ParentStateHandler.StoreKey}_rlb_{Name}";

			// Restoring state
			TelleVotateService.RestoreState(storageKey, this);
			// Storing state
			TelleVotateService.StoreState(storageKey, this);
		}
	}

	#region Components Customization

	/// <summary>
	/// Emits one CSS block per configured condition type, keyed by the lowercased enum name.
	/// GetConditionTypeClassName applies the same transformation, so classes set during rendering
	/// pick up each type's Color, BranchColor and HoverColor.
	/// </summary>
	private RenderFragment CustomClassesStyleRenderDelegate() => builder =>
	{
		builder.OpenElement(1, "style");

		foreach(var conditionTypeDefinition in Configuration.ConditionsTypes)
		{
			var ruleTypeClassName = conditionTypeDefinition.Value.ToString().ToLowerInvariant();

			builder.AddContent(2, new MarkupString($$"""
				.rule-type.{{ruleTypeClassName}}::before {
				    border-top-color: {{conditionTypeDefinition.BranchColor}};
				    border-left-color: {{conditionTypeDefinition.BranchColor}};
				}
				
				.rule-type.{{ruleTypeClassName}}::after {
				    border-bottom-color: {{conditionTypeDefinition.BranchColor}};
				    border-left-color: {{conditionTypeDefinition.BranchColor}};
				}

				.rule-type.{{ruleTypeClassName}} .rule-type-label {
				    background-color: {{conditionTypeDefinition.Color}};
				}

				.rule-type.clickable.{{ruleTypeClassName}} .rule-type-label:hover {
				    background-color: {{conditionTypeDefinition.HoverColor}};
				}

				.rule-condition-bracket.{{ruleTypeClassName}} {
				    border-color: {{conditionTypeDefinition.Color}};
				}
				
				.rule-block-container.with-marker.{{ruleTypeClassName}}::before {
				    background-color: {{conditionTypeDefinition.BranchColor}};
				}
				
				.condition-selector-option.selected.{{ruleTypeClassName}} {
				    background-color: {{conditionTypeDefinition.Color}} !important;
				}
				
				.condition-selector-option.{{ruleTypeClassName}}:hover {
				    background-color: {{conditionTypeDefinition.HoverColor}}60 !important;
				    transition: background-color ease 0.2s;
				}
				"""));

		}

		builder.CloseElement();
	};

	#endregion

	#region Rule Actions

	/// <summary>
	/// Sets the selection and tells the host. A plain rule is reported along with its siblings,
	/// taken from the group recorded in _createOperationRuleGroupId minus the rule itself (matched
	/// by Id). A null or group item reports null. Nothing happens while Disabled, and a call with
	/// no arguments clears the selection.
	/// </summary>
	private async Task SelectItemAsync(RuleRenderItem? ruleRenderItem = null, bool isGroup = false)
	{
		if(Disabled) return;

		_selectedRuleRenderItem.Set(ruleRenderItem);

		if(ruleRenderItem is null || ruleRenderItem.Rule is null)
			await OnSelectedItem.InvokeAsync(null);
		else
		{
			await OnSelectedItem.InvokeAsync(new RenbetiaRuleBuilderSelection<TRuleModel>
			{
				Rule = ruleRenderItem.Rule,
				IsGroupCreation = isGroup,
				SibligItems = SearchRulesGroupById((RulesGroup)_ruleRenderItems, (TIdentifier)_createOperationRuleGroupId)
					?.Where(rule => rule.Rule is not null && !EqualityComparer<TIdentifier>.Default.Equals(rule.Rule.Id, ruleRenderItem.Rule.Id))
					.Select(item => item.Rule!)
			});
		}

		StateHasChanged();
	}

	/// <summary>
	/// Cycles the item to the next configured type, wrapping at the end. Example: with three types,
	/// an item at index 2 becomes index 0, and a type not in the list (index -1) becomes the first.
	/// Only works in group-conditions mode.
	/// </summary>
	private async Task SwapRuleRuleTypeAsync(RuleRenderItem ruleRenderItem)
	{
		if(Disabled || Configuration.GroupConditionMode is not HexeRuleBuilderGroupConditionMode.GroupConditions)
			return;

		var ruleTypeIndex = Configuration.ConditionsTypes.FindIndex(ruleType => EqualityComparer<TConditionType>.Default.Equals(ruleType.Value, ruleRenderItem.ConditionType));
		var newRuleTypeIndex = ruleTypeIndex + 1 >= Configuration.ConditionsTypes.Count ? 0 : ruleTypeIndex + 1;

		ruleRenderItem.ConditionType = Configuration.ConditionsTypes[newRuleTypeIndex].Value;

		StateHasChanged();

		await NotifyRulesChangedAsync();
	}

	/// <summary>
	/// Sets the type on direct items only; items inside nested groups keep their own types.
	/// </summary>
	private async Task UpdateAllRulesRuleTypeAsync(List<RuleRenderItem> ruleRenderItem, TConditionType ruleType)
	{
		for(int i = 0; i < ruleRenderItem.Count; i++)
		{
			ruleRenderItem[i].ConditionType = ruleType;
		}

		StateHasChanged();

		await NotifyRulesChangedAsync();
	}

	/// <summary>
	/// Builds a draft that is not yet in the tree and selects it. In group-conditions mode it takes
	/// the first item's type, and it takes the last item's level. Clearing the pending group makes
	/// AddOrUpdateRuleAsync insert the model on its own.
	/// </summary>
	private async Task CreateNewRuleAsync(RulesGroup ruleRenderItem)
	{
		var lastRule = ruleRenderItem.LastOrDefault();

		var newRuleRender = new RuleRenderItem()
		{
			Rule = new TRuleModel()
			{
				ConditionType = Configuration.GroupConditionMode is HexeRuleBuilderGroupConditionMode.GroupConditions
					? ruleRenderItem.FirstOrDefault()?.ConditionType ?? default
					: default!
			},
			Level = lastRule?.Level ?? 0
		};

		_newGroupRuleRenderItem.Set(null);
		_createOperationRuleGroupId.Set(ruleRenderItem.GroupId);

		await SelectItemAsync(newRuleRender);

		StateHasChanged();
	}

	/// <summary>
	/// Builds a draft group holding one empty rule, flagged IsFirst | IsLast as the only child. The
	/// group is kept as pending, and the child is selected with isGroup true.
	/// </summary>
	private async Task CreateNewRuleGroupAsync(RulesGroup ruleRenderItem)
	{
		var lastRule = ruleRenderItem.LastOrDefault();

		var newRuleGroup = new RuleRenderItem()
		{
			Level = lastRule?.Level ?? 0,
			RuleGroup =
			[
				new RuleRenderItem
				{
					Rule = new TRuleModel(),
					Level = (lastRule?.Level ?? 0) + 1,
					Position = PositionFlags.IsFirst | PositionFlags.IsLast
				}
			]
		};

		_newGroupRuleRenderItem.Set(newRuleGroup);
		_createOperationRuleGroupId.Set(ruleRenderItem.GroupId);

		await SelectItemAsync(newRuleGroup.RuleGroup[0], true);

		StateHasChanged();
	}

	/// <summary>
	/// Adds a new rule or updates an existing rule in the rule builder.
	/// If the ruleModel has an Id and a temporary rule ID is set, the method updates the rule with the matching identifier.
	/// Otherwise, the rule is added to the group it was created in: on its own after a single-rule creation, or as a child of a new group after a group creation. The method then triggers a UI update and notifies any rule change listeners.
	/// </summary>
	/// <param name="ruleModel">The rule model to be added or updated.</param>
	public async Task AddOrUpdateRuleAsync(TRuleModel ruleModel)
	{
		// An update happens only when the model has an Id and a temporary id is stored. Otherwise
		// the call falls through to insertion.
		if(ruleModel.Id is not null && _tempRuleId.Get() is not null)
		{
			var rule = SearchRuleById((RulesGroup)_ruleRenderItems, _tempRuleId.Get()!);

			if(rule is not null)
			{
				// The found item's Rule is replaced in place; its render Id and ConditionType stay
				// as they were.
				rule.Rule = ruleModel;

				// In group-conditions mode the model takes the type of the Rules entry with the
				// same Id; a null Rules throws here.
				if(Configuration.GroupConditionMode == HexeRuleBuilderGroupConditionMode.GroupConditions)
				{
					if(Rules is null)
						throw new NullReferenceException($"{nameof(Rules)} parameters is null");

					var firstRule = Rules.FirstOrDefault(r => r.Id is not null && _defaultIdentifierEqualityComparer.Equals(r.Id, ruleModel.Id));

					if(firstRule is not null)
						ruleModel.ConditionType = firstRule.ConditionType;
				}

				StateHasChanged();

				await NotifyRulesChangedAsync();
				return;
			}
		}

		var newGroupRuleRenderItem = _newGroupRuleRenderItem.Get();

		// A plain CreateNewRuleAsync leaves the pending group null, so the rule is added on its own
		// to the group recorded at creation.
		if(newGroupRuleRenderItem is null)
		{
			// Level and Position stay at their defaults here because UpdateRulesPositionFlags
			// below recomputes both from the item's depth.
			SearchRulesGroupById((RulesGroup)_ruleRenderItems, _createOperationRuleGroupId.Get()!)!.Add(new RuleRenderItem
			{
				Id = ruleModel.Id,
				ConditionType = ruleModel.ConditionType,
				Rule = ruleModel
			});

			_createOperationRuleGroupId.Set(default);

			UpdateRulesPositionFlags();

			StateHasChanged();

			await NotifyRulesChangedAsync();
			return;
		}

		// The committed model becomes the only child of a new group item; the pending draft group
		// itself is not inserted.
		var newRuleGroup = new RuleRenderItem()
		{
			RuleGroup =
			[
				new RuleRenderItem
				{
					Rule = ruleModel,
					Level = newGroupRuleRenderItem.Level + 1,
					Position = newGroupRuleRenderItem.Position
				}
			]
		};

		// Keeps a single flag on the pending item, with IsFirst winning over IsLast: IsFirst |
		// IsLast becomes IsFirst, and IsLast | HasGroupBefore becomes IsLast.
		newGroupRuleRenderItem.Position = newGroupRuleRenderItem.Position.HasFlag(PositionFlags.IsFirst)
			? PositionFlags.IsFirst
			: newGroupRuleRenderItem.Position.HasFlag(PositionFlags.IsLast)
				? PositionFlags.IsLast
				: PositionFlags.None;

		SearchRulesGroupById((RulesGroup)_ruleRenderItems, _createOperationRuleGroupId.Get()!)!.Add(newRuleGroup);

		_newGroupRuleRenderItem.Set(null);
		_createOperationRuleGroupId.Set(default);

		UpdateRulesPositionFlags();

		StateHasChanged();

		await NotifyRulesChangedAsync();
	}

	/// <summary>
	/// Flattens the tree back to models, numbering Order depth-first with one counter shared across
	/// levels. Example: [A, G[B, C], D] gives A 1, G 2, B 3, C 4, D 5. Each plain model also
	/// receives its item's ConditionType, and each group becomes a new TRuleModel carrying the
	/// group's Id, type and converted children.
	/// </summary>
	private List<TRuleModel>? GetOriginalRulesModels()
	{
		int order = 1;

		return ReturnRulesGroupToOriginal((RulesGroup)_ruleRenderItems);

		List<TRuleModel> ReturnRulesGroupToOriginal(RulesGroup rulesRenderGroup)
		{
			var arrivalRulesGroup = new List<TRuleModel>();

			foreach (var rule in rulesRenderGroup)
			{
				if (rule.Rule is not null)
				{
					rule.Rule.Order = order++;
					rule.Rule.ConditionType = rule.ConditionType;

					arrivalRulesGroup.Add(rule.Rule);
				}
				else if (rule.RuleGroup is not null)
				{
					arrivalRulesGroup.Add(new TRuleModel
					{
						Id = rule.Id,
						Order = order++,
						ConditionType = rule.ConditionType,
						ChildrenRules = ReturnRulesGroupToOriginal(rule.RuleGroup)
					});
				}
			}

			return arrivalRulesGroup;
		}
	}

	/// <summary>
	/// Marks the item with the fade class, re-renders, waits ANIMATION_DURATION, then drops the
	/// entry without re-rendering; callers change the tree and call StateHasChanged afterwards.
	/// </summary>
	private async Task RemoveFadeOutAnimationAsync(RuleRenderItem ruleRenderItem)
	{
		_ruleRulesAnimationsClass[ruleRenderItem.Id!] = "animate__animated animate__fadeOut";

		StateHasChanged();

		await Task.Delay(ANIMATION_DURATION);

		_ruleRulesAnimationsClass.Remove(ruleRenderItem.Id!);
	}

	/// <summary>
	/// Replaces the item at its index with a new group that contains it one level deeper. In
	/// group-conditions mode the group takes the first remaining sibling's type (default if there
	/// is none), and the wrapped rule is set to match.
	/// </summary>
	private async Task ConvertRuleToRuleGroupAsync(RuleRenderItem ruleRenderItem)
	{
		if(GetParentRenderItemList((RulesGroup)_ruleRenderItems, ruleRenderItem) is not { } parentRenderRule)
			return;

		var ruleIndex = parentRenderRule.IndexOf(ruleRenderItem);

		if(ruleIndex is -1)
			return;

		await RemoveFadeOutAnimationAsync(ruleRenderItem);

		parentRenderRule.Remove(ruleRenderItem);

		// Read after the removal, so this is a remaining sibling, not the rule being wrapped.
		var rule = parentRenderRule.FirstOrDefault();

		var newRuleGroup = new RuleRenderItem()
		{
			ConditionType = Configuration.GroupConditionMode is HexeRuleBuilderGroupConditionMode.GroupConditions
				? rule?.ConditionType ?? default!
				: default!,
			RuleGroup =
			[
				ruleRenderItem
			],
			Level = ruleRenderItem.Level
		};

		ruleRenderItem.Level = newRuleGroup.Level + 1;

		parentRenderRule.Insert(ruleIndex, newRuleGroup);

		if (Configuration.GroupConditionMode is HexeRuleBuilderGroupConditionMode.GroupConditions)
			await UpdateAllRulesRuleTypeAsync(newRuleGroup.RuleGroup, newRuleGroup.ConditionType);

		UpdateRulesPositionFlags();

		StateHasChanged();

		await NotifyRulesChangedAsync();
	}

	/// <summary>
	/// Removes a group item and inserts its children at the group's former index, or appends them
	/// if the index was not found. In group-conditions mode the children are retyped to the first
	/// remaining sibling's type; their levels are fixed by UpdateRulesPositionFlags.
	/// </summary>
	private async Task UngroupRuleAsync(RuleRenderItem ruleRenderItem)
	{
		if(GetParentRenderItemList((RulesGroup)_ruleRenderItems, ruleRenderItem) is not { } parentRenderRule)
			return;

		var ruleIndex = parentRenderRule.IndexOf(ruleRenderItem);

		await RemoveFadeOutAnimationAsync(ruleRenderItem);

		parentRenderRule.Remove(ruleRenderItem);

		var conditionType = parentRenderRule.FirstOrDefault()?.ConditionType ?? default!;

		if(ruleIndex != -1)
			parentRenderRule.InsertRange(ruleIndex, ruleRenderItem.RuleGroup!);
		else
			parentRenderRule.AddRange(ruleRenderItem.RuleGroup!);

		if (Configuration.GroupConditionMode is HexeRuleBuilderGroupConditionMode.GroupConditions)
			await UpdateAllRulesRuleTypeAsync(ruleRenderItem.RuleGroup!, conditionType);

		UpdateRulesPositionFlags();

		StateHasChanged();

		await NotifyRulesChangedAsync();
	}

	

	/// <summary>
	/// Removes the item, then collapses the groups above it that end up empty or holding only one
	/// subgroup.
	/// </summary>
	private async Task RemoveRuleAsync(RuleRenderItem ruleRenderItem)
	{
		if(GetParentRenderItemList((RulesGroup)_ruleRenderItems, ruleRenderItem) is not { } parentRenderRule)
			return;

		await RemoveFadeOutAnimationAsync(ruleRenderItem);

		// Getting parent rules
		var ancestorGroupRuleRenderItems = GetAncestorGroupRuleRenderItems(ruleRenderItem);

		// Removing the rule from the parent list

		RuleRenderItem? freeRule = null;
		RuleRenderItem? groupRuleToUpgrade = null;
		RuleRenderItem? orphanedGroup = null;

		// Walks the ancestors from innermost to outermost. An empty group is marked orphaned and
		// removed at the next level up. A group left with exactly one subgroup and no plain rules
		// is marked orphaned, with that subgroup chosen to take its place. Example: in root [G1[R,
		// G2[X]]], removing R leaves G1 holding only G2, so G2 replaces G1 at level 0.
		foreach (var (isFirst, currentRenderItem) in ancestorGroupRuleRenderItems)
		{
			currentRenderItem.RuleGroup!.Remove(ruleRenderItem);

			if(orphanedGroup is not null && groupRuleToUpgrade is null)
			{
				currentRenderItem.RuleGroup.Remove(orphanedGroup);

				orphanedGroup = null;
			}

			if(freeRule is null && !isFirst)
				freeRule = currentRenderItem;

			// Counts child groups, not plain rules; Count minus this value gives the plain rules.
			var remainingRules = currentRenderItem.RuleGroup.Count(rules => rules.RuleGroup is not null);

			// The group still has content, so any pending promotion is applied here by putting the
			// subgroup at the orphan's index.
			if((currentRenderItem.RuleGroup.Count - remainingRules) > 0 || remainingRules > 1)
			{
				if (orphanedGroup is not null && groupRuleToUpgrade is not null)
				{
					groupRuleToUpgrade.Level = currentRenderItem.Level;

					var groupRuleToUpgradeIndex = currentRenderItem.RuleGroup.IndexOf(orphanedGroup);

					currentRenderItem.RuleGroup.Insert(groupRuleToUpgradeIndex, groupRuleToUpgrade);
					currentRenderItem.RuleGroup.Remove(orphanedGroup);

					groupRuleToUpgrade = null;
					orphanedGroup = null;
					freeRule = currentRenderItem;
				}
			}
			else if(remainingRules == 1)
			{
				groupRuleToUpgrade = currentRenderItem.RuleGroup.First();
				orphanedGroup = currentRenderItem;
			}
			else if(remainingRules == 0)
			{
				orphanedGroup = currentRenderItem;
			}
		}

		var rulesGroup = _ruleRenderItems.Get();

		// A level-0 item has no ancestors and is removed from the root list directly.
		if(ancestorGroupRuleRenderItems.Count == 0)
		{
			rulesGroup.Remove(ruleRenderItem);
		}

		// Any orphan left after the loop is the outermost ancestor, which sits in the root list.
		if(orphanedGroup is not null)
		{
			if(groupRuleToUpgrade is not null)
			{
				var orphanGroupIndex = rulesGroup.IndexOf(orphanedGroup);
				groupRuleToUpgrade.Level = 0;

				rulesGroup.Insert(orphanGroupIndex, groupRuleToUpgrade);
			}

			rulesGroup.Remove(orphanedGroup);
		}

		// Removes the model from the Rules list; NotifyRulesChangedAsync below then replaces Rules
		// with a list rebuilt from the tree.
		Rules?.Remove(ruleRenderItem.Rule!);

		UpdateRulesPositionFlags();

		// If the removed rule was the selected one (same Rule.Id), the selection is cleared and
		// the host is told, which also re-renders.
		if (_selectedRuleRenderItem.Get()?.Rule is not null && _defaultIdentifierEqualityComparer.Equals(_selectedRuleRenderItem.Get()!.Rule!.Id, ruleRenderItem.Rule!.Id))
			await SelectItemAsync();
		else
			StateHasChanged();

		await NotifyRulesChangedAsync();
	}

	/// <summary>
	/// Reinserts in the same list, at 0 for the start or at the end for null. Example: moving C to
	/// 0 in [A, B, C] gives [C, A, B].
	/// </summary>
	private async Task MoveRuleToPositionAsync(RuleRenderItem ruleRenderItem, int? positionIndex)
	{
		if(GetParentRenderItemList((RulesGroup)_ruleRenderItems, ruleRenderItem) is not { } parentRenderRule)
			return;

		var ruleIndex = parentRenderRule.IndexOf(ruleRenderItem);

		parentRenderRule.RemoveAt(ruleIndex);

		if(positionIndex.HasValue)
			parentRenderRule.Insert(positionIndex.Value, ruleRenderItem);
		else
			parentRenderRule.Add(ruleRenderItem);

		UpdateRulesPositionFlags();

		StateHasChanged();

		await NotifyRulesChangedAsync();
	}

	private Task MoveRuleUpAsync(RuleRenderItem ruleRenderItem) => SwapRuleRenderItemAsync(ruleRenderItem, -1);
	private Task MoveRuleDownAsync(RuleRenderItem ruleRenderItem) => SwapRuleRenderItemAsync(ruleRenderItem, 1);

	/// <summary>
	/// Swaps the item with its neighbour at index + modifier. The menu offers up only when the item
	/// is not IsFirst and down only when it is not IsLast, which keeps that index in range.
	/// </summary>
	private async Task SwapRuleRenderItemAsync(RuleRenderItem ruleRenderItem, int modifier)
	{
		if(GetParentRenderItemList((RulesGroup)_ruleRenderItems, ruleRenderItem) is not { } parentRenderRule)
			return;

		var ruleIndex = parentRenderRule.IndexOf(ruleRenderItem);

		var downRule = parentRenderRule[ruleIndex + modifier];

		parentRenderRule[ruleIndex + modifier] = ruleRenderItem;
		parentRenderRule[ruleIndex] = downRule;

		UpdateRulesPositionFlags();

		StateHasChanged();

		await NotifyRulesChangedAsync();
	}

	/// <summary>
	/// Moves a rule into the adjacent group: into the group below (direction &gt; 0) at its start,
	/// or into the group above (direction &lt; 0) at its end. The fade runs before the neighbour is
	/// checked, and the rule stays put if that neighbour is not a group.
	/// </summary>
	private async Task MoveRuleIntoGroupAsync(RuleRenderItem ruleRenderItem, int direction)
	{
		if(GetParentRenderItemList((RulesGroup)_ruleRenderItems, ruleRenderItem) is not { } parentRenderRule)
			return;

		var ruleIndex = parentRenderRule.IndexOf(ruleRenderItem);

		if(ruleIndex is -1)
			return;

		await RemoveFadeOutAnimationAsync(ruleRenderItem);

		List<RuleRenderItem> parentRules;

		if (direction > 0 && parentRenderRule[ruleIndex + 1].RuleGroup is { } groupUnder)
			parentRules = groupUnder;
		else if (direction < 0 && parentRenderRule[ruleIndex - 1].RuleGroup is { } groupAbove)
			parentRules = groupAbove;
		else
			return;

		parentRenderRule.RemoveAt(ruleIndex);

		// Read before inserting, so the moved rule adopts the target group's existing type.
		var conditionType = parentRules.FirstOrDefault()?.ConditionType ?? default!;

		parentRules.Insert(direction > 0 ? 0 : parentRules.Count, ruleRenderItem);

		if (Configuration.GroupConditionMode is HexeRuleBuilderGroupConditionMode.GroupConditions)
			await UpdateAllRulesRuleTypeAsync(parentRules, conditionType);

		UpdateRulesPositionFlags();

		StateHasChanged();

		await NotifyRulesChangedAsync();
	}

	/// <summary>
	/// Moves a nested rule up one level, just before the group it left, and removes that group if
	/// it is now empty.
	/// </summary>
	private async Task MoveRuleOutOfGroup(RuleRenderItem ruleRenderItem)
	{
		if(GetParentRenderItemList((RulesGroup)_ruleRenderItems, ruleRenderItem) is not { } parentRenderRule)
			return;

		await RemoveFadeOutAnimationAsync(ruleRenderItem);

		// Computed before the removal because the ancestor search finds the rule by its Rule.Id in
		// the tree. Index 0 is the direct parent group item and index 1 the next one out.
		var ancestorsGroup = GetAncestorGroupRuleRenderItems(ruleRenderItem);

		parentRenderRule.Remove(ruleRenderItem);

		var parentGroupIsEmpty = parentRenderRule.Count == 0;

		// With a single ancestor, the parent group sits in the root list; otherwise it sits in the
		// next ancestor's group.
		if (ancestorsGroup.Count < 2)
			parentRenderRule = (RulesGroup)_ruleRenderItems;
		else
			parentRenderRule = ancestorsGroup[1].Item2.RuleGroup!;

		var insertingIndex = parentRenderRule.IndexOf(ancestorsGroup[0].Item2);

		var conditionType = parentRenderRule.FirstOrDefault()?.ConditionType ?? default!;

		parentRenderRule.Insert(insertingIndex, ruleRenderItem);

		if (parentGroupIsEmpty)
			parentRenderRule.Remove(ancestorsGroup[0].Item2);

		if (Configuration.GroupConditionMode is HexeRuleBuilderGroupConditionMode.GroupConditions)
			await UpdateAllRulesRuleTypeAsync(parentRenderRule, conditionType);

		UpdateRulesPositionFlags();

		StateHasChanged();

		await NotifyRulesChangedAsync();
	}

	#endregion

	#region Utils

	/// <summary>
	/// Returns null when no animation is pending, which leaves that slot empty in the row's class
	/// string.
	/// </summary>
	private string? GetRuleRuleAnimationClass(TIdentifier ruleRuleId)
	{
		if(_ruleRulesAnimationsClass.TryGetValue(ruleRuleId, out var animation))
			return animation;

		return null;
	}

	/// <summary>
	/// Compares by Id, not by reference.
	/// </summary>
	private bool IsRuleSelected(RuleRenderItem rule)
	{
		var selectedRule = _selectedRuleRenderItem.Get();

		return selectedRule is not null && _defaultIdentifierEqualityComparer.Equals(selectedRule.Id, rule.Id);
	}

	/// <summary>
	/// Converts models to items recursively, using IsGroup to decide which kind to build. A group's
	/// children get the group's Id as GroupId, level + 1 and the group's IsDisabled. Position stays
	/// None for the caller to fill in.
	/// </summary>
	private RulesGroup GetRuleRenderItems(List<TRuleModel> rules, TIdentifier? id, int level = 0, bool isDisabled = false)
	{
		var renderList = new RulesGroup()
		{
			GroupId = id,
			IsDisabled = isDisabled
		};

		// Group rules
		foreach (var rule in rules)
		{
			if (IsGroup(rule))
			{
				renderList.Add(new RuleRenderItem
				{
					Id = rule.Id,
					ConditionType = rule.ConditionType!,
					Level = level,
					RuleGroup = GetRuleRenderItems(rule.ChildrenRules!, rule.Id, level + 1, rule.IsDisabled)
				});
			}
			else
			{
				renderList.Add(new RuleRenderItem
				{
					Id = rule.Id,
					ConditionType = rule.ConditionType!,
					Level = level,
					Rule = rule
				});
			}
		}

		return renderList;
	}

	/// <summary>
	/// Rewrites Level by depth and Position by neighbours for every item. Example: [R, G, S] gives
	/// R IsFirst | HasGroupAfter, G None, and S HasGroupBefore | IsLast.
	/// </summary>
	private void UpdateRulesPositionFlags()
	{
		UpdateRulesPositionFlagsRecursive((RulesGroup)_ruleRenderItems);

		void UpdateRulesPositionFlagsRecursive(RulesGroup ruleRenderItems, int level = 0)
		{
			for (int i = 0; i < ruleRenderItems.Count; i++)
			{
				var rule = ruleRenderItems[i];

				rule.Level = level;
				rule.Position = PositionFlags.None;

				if (i == 0)
				{
					rule.Position |= PositionFlags.IsFirst;
				}
				else
				{
					if (ruleRenderItems[i - 1].RuleGroup is not null)
						rule.Position |= PositionFlags.HasGroupBefore;
				}

				if (i == ruleRenderItems.Count - 1)
				{
					rule.Position |= PositionFlags.IsLast;
				}
				else
				{
					if (ruleRenderItems[i + 1].RuleGroup is not null)
						rule.Position |= PositionFlags.HasGroupAfter;
				}

				if (rule.RuleGroup is not null)
				{
					UpdateRulesPositionFlagsRecursive(rule.RuleGroup, level + 1);
				}
			}
		}
	}

	/// <summary>
	/// Depth-first search by reference; returns the list that directly holds target, or null.
	/// </summary>
	private static List<RuleRenderItem>? GetParentRenderItemList(List<RuleRenderItem> ruleRenderItems, RuleRenderItem target)
	{
		foreach (var ruleRenderItem in ruleRenderItems)
		{
			if (ReferenceEquals(ruleRenderItem, target))
				return ruleRenderItems;

			if (ruleRenderItem.RuleGroup is not null)
			{
				var found = GetParentRenderItemList(ruleRenderItem.RuleGroup, target);

				if (found is not null)
					return found;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the group items enclosing target, innermost first and the level-0 group last.
	/// IsFirst records whether a group is the first child of its parent; the level-0 entry is
	/// always false. Example: root [G1[G2[R]]] gives [(true, G2), (false, G1)]. Items at level 0
	/// get an empty list. Matching uses Rule.Id, so a nested target needs a Rule.
	/// </summary>
	private List<(bool IsFirst, RuleRenderItem GroupRuleRenderItem)> GetAncestorGroupRuleRenderItems(RuleRenderItem target)
	{
		if (target.Level == 0)
			return [];

		var parents = new List<(bool IsFirst, RuleRenderItem GroupRuleRenderItem)>();
		var rules = _ruleRenderItems.Get();

		foreach (var rule in rules)
		{
			if (FindAncestorParents(rule, parents) is not null)
			{
				parents.Add((false, rule));
				break;
			}
		}

		return parents;

		RuleRenderItem? FindAncestorParents(RuleRenderItem parent, List<(bool IsFirst, RuleRenderItem GroupRuleRenderItem)> parents)
		{
			if (parent.RuleGroup is null)
				return null;

			bool isFirst = true;

			foreach (var child in parent.RuleGroup)
			{
				if (child.Rule is not null && _defaultIdentifierEqualityComparer.Equals(child.Rule.Id, target.Rule!.Id))
					return parent;

				if (child.RuleGroup is not null)
				{
					var result = FindAncestorParents(child, parents);

					if (result is not null)
					{
						parents.Add((isFirst, child));

						return result;
					}
				}

				isFirst = false;
			}

			return null;
		}
	}

	/// <summary>
	/// Assigns Rules inside the component before raising RulesChanged, so the component and a bound
	/// parent hold the same rebuilt list.
	/// </summary>
	private async Task NotifyRulesChangedAsync()
	{
		Rules = GetOriginalRulesModels();

		await RulesChanged.InvokeAsync(Rules);
	}

	private bool IsRulesGroupDisabled(RulesGroup rules)
	{
		return Disabled || rules.IsDisabled;
	}

	/// <summary>
	/// Returns the enum member name in lower case, the same form the style block uses, so class
	/// names and CSS selectors match.
	/// </summary>
	private static string GetConditionTypeClassName(TConditionType conditionType)
	{
		return conditionType.ToString().ToLowerInvariant();
	}

	#endregion
}
