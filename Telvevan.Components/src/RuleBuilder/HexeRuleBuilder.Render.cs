/*
 * Renders the rule builder as a Blazor render tree. While IsLoading is true it draws skeleton
 * placeholders; otherwise it emits a per-condition style block followed by the root group.
 * GroupRuleRenderDelegate walks one RulesGroup and, in group-conditions mode, draws condition
 * brackets and type labels. It hands plain rules to SingleRuleRenderDelegate and recurses into
 * nested groups. Every rule and group row carries a dropdown menu whose entries depend on the
 * item's PositionFlags and on whether groups are enabled, so those flags must be current before
 * rendering; menu clicks call the action methods, which change the tree, re-render and raise
 * RulesChanged.
 */
using Telvevan.Components.Buttons;
using Telvevan.Components.Dividers;
using Telvevan.Components.DropdownMenus;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Skeleton;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.RuleBuilder;

public partial class HexeRuleBuilder<
    TRuleModel,
    TConditionType,
    TIdentifier >
{
	/// <summary>
	/// Builds the tree in code instead of a Razor template; the loaded branch uses sequence numbers
	/// 0–3 and the skeleton branch 4–37, so the two never share a number.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// The loaded branch returns early, so the skeleton below is drawn only while IsLoading is
		// true.
		if (!IsLoading)
		{
			// The style element comes first so the per-condition classes used by brackets, labels
			// and markers below are defined in the same render.
			builder.AddContent(0, CustomClassesStyleRenderDelegate());

			builder.OpenElement(1, "div");
			// The "disabled" class is added only when Disabled is true; the null branch renders as
			// nothing inside the interpolated string.
			builder.AddAttribute(2, "class", $"hexe-rule-builder {(Disabled ? "disabled" : null)}");
			// Starts from the root group held in _ruleRenderItems; all nested groups are drawn by
			// recursion from here.
			builder.AddContent(3, GroupRuleRenderDelegate((RulesGroup)_ruleRenderItems));
			builder.CloseElement();
			return;
		}

		// Loading placeholder imitating the loaded layout: a header bar, then two rows that each
		// have a circular marker and a wider bar.
		builder.OpenElement(4, "div");
		builder.AddAttribute(5, "class", "hexe-rule-builder p-8 pl-12");

		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "d-flex align-center flex-row mt-8");
		// The same 38px spacer that aligns the first item with later rows in group-conditions
		// mode.
		builder.AddMarkupContent(8, "<div style=\"width: 38px\"></div>");
		builder.OpenComponent<HexeSkeleton>(9);
		builder.AddComponentParameter(10, "Width", "250px");
		builder.AddComponentParameter(11, "Height", "35px");
		builder.CloseComponent();
		builder.CloseElement();

		builder.OpenElement(13, "div");
		builder.AddAttribute(14, "class", "d-flex align-center flex-row mt-8");
		builder.OpenComponent<HexeSkeleton>(15);
		builder.AddComponentParameter(16, "Width", "25px");
		builder.AddComponentParameter(17, "Height", "25px");
		builder.AddComponentParameter(18, "SkeletonType", HexeSkeletonType.Circle);
		// Lifts the circle 24px above the centre of its row.
		builder.AddComponentParameter(19, "Style", "transform: translateY(-24px);");
		builder.CloseComponent();
		builder.OpenComponent<HexeSkeleton>(21);
		builder.AddComponentParameter(22, "Class", "ml-12");
		builder.AddComponentParameter(23, "Width", "260px");
		builder.AddComponentParameter(24, "Height", "35px");
		builder.CloseComponent();
		builder.CloseElement();

		builder.OpenElement(26, "div");
		builder.AddAttribute(27, "class", "d-flex align-center flex-row mt-8");
		builder.OpenComponent<HexeSkeleton>(28);
		builder.AddComponentParameter(29, "Width", "25px");
		builder.AddComponentParameter(30, "Height", "25px");
		builder.AddComponentParameter(31, "SkeletonType", HexeSkeletonType.Circle);
		builder.AddComponentParameter(32, "Style", "transform: translateY(-24px);");
		builder.CloseComponent();
		builder.OpenComponent<HexeSkeleton>(34);
		builder.AddComponentParameter(35, "Class", "ml-12");
		builder.AddComponentParameter(36, "Width", "250px");
		builder.AddComponentParameter(37, "Height", "35px");
		builder.CloseComponent();
		builder.CloseElement();

		builder.CloseElement();
	}

	#region Rule Render

	/// <summary>
	/// Renders one plain rule as a clickable, keyed container holding the host's ItemContent
	/// template and a per-rule action menu. The lambdas capture rule, so each menu entry acts on
	/// the item it was rendered for.
	/// </summary>
	private RenderFragment SingleRuleRenderDelegate(RuleRenderItem rule) => builder =>
	{
		builder.OpenElement(38, "div");
		// Clicking anywhere on the row selects it through SelectItemAsync, which ignores clicks
		// while Disabled and calls StateHasChanged itself; the handler is wrapped with
		// AsNonRenderingEventHandler.
		builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler<MouseEventArgs>(_ => SelectItemAsync(rule))));
		// The CSS variable carries ANIMATION_DURATION, the same value RemoveFadeOutAnimationAsync
		// waits with Task.Delay.
		builder.AddAttribute(40, "style", $"--animation-duration: {ANIMATION_DURATION}ms;");
		// The fade class is present only while an animation entry exists for this Id, and
		// "selected" is added when the selected item has the same Id.
		builder.AddAttribute(41, "class", $"rule-element {GetRuleRuleAnimationClass(rule.Id!)} {(IsRuleSelected(rule) ? "selected" : null)}");
		// Keying by Id lets the diff keep each row's element and child component state when rows
		// are reordered, instead of patching neighbours in place.
		builder.SetKey(rule.Id);

		// rule.Rule is non-null here because GroupRuleRenderDelegate calls this delegate only for
		// items whose Rule is set.
		builder.AddContent(42, ItemContent(rule.Rule!));

		builder.OpenComponent<HexeDropdownMenu>(44);
		builder.AddAttribute(45, "Reference", (RenderFragment<HexeDropdownMenu>)(context => referenceBuilder =>
		{
			referenceBuilder.OpenComponent<HexeIconButton>(46);
			referenceBuilder.AddComponentParameter(47, "Icon", new HexeIconName(HexeWellKnownIconType.MoreVert));
			referenceBuilder.AddComponentParameter(48, "Class", "p-2");
			// The menu button is disabled when the whole builder is disabled or when the model
			// reports IsDisabled; a null Rule counts as enabled.
			referenceBuilder.AddComponentParameter(49, "Disabled", Disabled || (rule.Rule?.IsDisabled ?? false));
			referenceBuilder.AddComponentParameter(50, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(context.Toggle)));
			referenceBuilder.CloseComponent();
		}));
		// The menu content is rebuilt on each render, so its entries follow the latest
		// PositionFlags.
		builder.AddAttribute(51, "Content", (RenderFragment)(contentBuilder =>
		{
			// Top/up entries are hidden for the first item and down/bottom entries for the last,
			// which keeps SwapRuleRenderItemAsync from indexing past either end. A lone item has
			// both flags and gets no move entries. Each AddDropdownMenuItem call consumes four
			// sequence numbers, hence the steps 52, 56, 60, 64.
			if (!rule.Position.HasFlag(PositionFlags.IsFirst))
			{
				// Position 0 reinserts at the start of the same list; the null passed for the
				// bottom entry appends at its end.
				AddDropdownMenuItem(contentBuilder, 52, () => MoveRuleToPositionAsync(rule, 0), "MoveToTop");
				AddDropdownMenuItem(contentBuilder, 56, () => MoveRuleUpAsync(rule), "MoveUp");
			}

			if (!rule.Position.HasFlag(PositionFlags.IsLast))
			{
				AddDropdownMenuItem(contentBuilder, 60, () => MoveRuleDownAsync(rule), "MoveDown");
				AddDropdownMenuItem(contentBuilder, 64, () => MoveRuleToPositionAsync(rule, null), "MoveToBottom");
			}

			// Moving into an adjacent group is offered only when the neighbour above or below is a
			// group, as HasGroupBefore and HasGroupAfter record.
			if (!Configuration.AreGroupsDisabled)
			{
				if (rule.Position.HasFlag(PositionFlags.HasGroupBefore))
					AddDropdownMenuItem(contentBuilder, 68, () => MoveRuleIntoGroupAsync(rule, -1), "Sposta nel gruppo sopra");

				if (rule.Position.HasFlag(PositionFlags.HasGroupAfter))
					AddDropdownMenuItem(contentBuilder, 72, () => MoveRuleIntoGroupAsync(rule, 1), "Sposta nel gruppo sotto");

				contentBuilder.OpenComponent<HexeDivider>(76);
				contentBuilder.CloseComponent();

				// Wraps this rule in a new group at its current index.
				AddDropdownMenuItem(contentBuilder, 77, () => ConvertRuleToRuleGroupAsync(rule), "Crea gruppo");

				// Only rules nested inside a group get this entry.
				if (rule.Level > 0)
					AddDropdownMenuItem(contentBuilder, 81, () => MoveRuleOutOfGroup(rule), "Rimuovi dal gruppo");
			}

			contentBuilder.OpenComponent<HexeDivider>(85);
			contentBuilder.CloseComponent();

			// Remove is offered in every case, including when groups are disabled.
			AddDropdownMenuItem(contentBuilder, 87, () => RemoveRuleAsync(rule), "Remove");
		}));
		builder.CloseComponent();

		builder.CloseElement();
	};

	/// <summary>
	/// Renders one group and recurses for nested groups, so each nesting level gets its own
	/// container and its own add button. In group-conditions mode the first item's condition type
	/// sets the group's bracket colour and which header option is marked selected.
	/// </summary>
	private RenderFragment GroupRuleRenderDelegate(RulesGroup rules) => builder =>
	{
		var isGroupConditionsMode = Configuration.GroupConditionMode == HexeRuleBuilderGroupConditionMode.GroupConditions;

		builder.OpenElement(91, "div");
		// pl-24 leaves room for the brackets in group-conditions mode; an empty group gets
		// no-padding.
		builder.AddAttribute(92, "class", $"rule-group-container {(isGroupConditionsMode ? "pl-24" : null)} {(rules.Count == 0 ? "no-padding" : null)} position-relative");

		// The header with the condition selector appears only in group-conditions mode and only
		// when the group has items.
		if (isGroupConditionsMode && rules.Count > 0)
		{
			// Count > 0 is already checked, so DefaultIfEmpty never supplies its fallback here;
			// the first item's type names the class.
			var firstRuleRuleType = GetConditionTypeClassName(rules.DefaultIfEmpty(new()).First().ConditionType);

			builder.OpenElement(93, "div");
			builder.AddAttribute(94, "class", $"rule-condition-bracket {firstRuleRuleType}");
			builder.CloseElement();

			builder.OpenElement(95, "div");
			builder.AddAttribute(96, "class", "d-flex flex-row align-center");

			builder.OpenComponent<HexeText>(97);
			builder.AddComponentParameter(98, "Type", HexeTextType.Subtitle2);
			builder.AddComponentParameter(99, "Class", "hexe-typography-nowrap ml-8 mr-8 mt-2");
			builder.AddAttribute(100, "ChildContent", (RenderFragment)(textBuilder =>
				textBuilder.AddContent(101, _stringLocalizer["Quando si verifica"].Value)));
			builder.CloseComponent();

			builder.OpenElement(103, "div");
			builder.AddAttribute(104, "class", "group-condition-selector-container");

			// One option per configured condition type; the option whose class equals the first
			// item's class is marked selected.
			foreach (var ruleConditionType in Configuration.ConditionsTypes)
			{
				var conditionClassName = GetConditionTypeClassName(ruleConditionType.Value);

				builder.OpenElement(105, "div");
				builder.AddAttribute(106, "class", $"condition-selector-option {conditionClassName} hexe-ripple {(firstRuleRuleType == conditionClassName ? "selected" : null)}");
				// Sets the chosen type on every direct item of this group, not on items of nested
				// groups. This handler is not wrapped, so the component also re-renders after it.
				builder.AddAttribute(107, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateAllRulesRuleTypeAsync(rules, ruleConditionType.Value)));
				builder.OpenElement(108, "span");
				// A type missing from _conditionTypeDefinitions yields null and renders no text.
				builder.AddContent(109, _conditionTypeDefinitions.GetValueOrDefault(ruleConditionType.Value)?.ShortLocalizedDescription);
				builder.CloseElement();
				builder.CloseElement();
			}

			builder.CloseElement();

			builder.OpenComponent<HexeText>(111);
			builder.AddComponentParameter(112, "Type", HexeTextType.Subtitle2);
			builder.AddComponentParameter(113, "Class", "hexe-typography-nowrap ml-8 mt-2");
			builder.AddAttribute(114, "ChildContent", (RenderFragment)(textBuilder =>
				textBuilder.AddContent(115, Configuration.GroupConditionsName ?? _stringLocalizer["delle condizioni"].Value)));
			builder.CloseComponent();

			builder.CloseElement();
		}

		// Stays true for an empty group; otherwise, after the loop, it holds whether the last item
		// visited is at level 0. It drives the show-more check and the add-group label below.
		bool isRoot = true;

		for (int i = 0; i < rules.Count; i++)
		{
			var ruleRenderItem = rules[i];

			isRoot = ruleRenderItem.Level == 0;

			// Here we hide the visible rules if there are more than the limit
			if (isRoot && Configuration.LimitVisibleRules is { } limit && !_showAllRules && i >= limit)
			{
				break;
			}

			builder.OpenElement(116, "div");
			// Combines the marker class, the item's condition-type class and "single" or "group";
			// the generated style block targets these combinations.
			builder.AddAttribute(117, "class", $"rule-block-container {(isGroupConditionsMode ? "with-marker" : null)} {GetConditionTypeClassName(ruleRenderItem.ConditionType)} {(ruleRenderItem.Rule is not null ? "single" : null)} {(ruleRenderItem.RuleGroup is not null ? "group" : null)}");

			if (isGroupConditionsMode)
			{
				// The upper bracket takes the next item's type, so the gap between two items is
				// coloured by the item below it.
				if (i < rules.Count - 1)
				{
					builder.OpenElement(118, "div");
					builder.AddAttribute(119, "class", $"rule-condition-bracket {GetConditionTypeClassName(rules[i + 1].ConditionType)} upper");
					builder.CloseElement();
				}

				// Every item after the first gets a lower bracket and a clickable type label in
				// its own colour; clicking cycles its type through SwapRuleRuleTypeAsync.
				if (i > 0)
				{
					var ruleTypeClassName = GetConditionTypeClassName(ruleRenderItem.ConditionType);

					builder.OpenElement(120, "div");
					builder.AddAttribute(121, "class", $"rule-condition-bracket {ruleTypeClassName} lower");
					builder.CloseElement();

					builder.OpenElement(122, "div");
					builder.AddAttribute(123, "class", $"rule-type {ruleTypeClassName} clickable");
					builder.OpenElement(124, "span");
					builder.AddAttribute(125, "class", "rule-type-label");
					builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler<MouseEventArgs>(_ => SwapRuleRuleTypeAsync(ruleRenderItem))));
					builder.AddContent(127, _conditionTypeDefinitions.GetValueOrDefault(ruleRenderItem.ConditionType)?.ShortLocalizedDescription);
					builder.CloseElement();
					builder.CloseElement();
				}
				else if (rules.Count > 1)
				{
					// Draw empty only to align with other rule's divs
					builder.AddMarkupContent(128, "<div style=\"width: 38px\"></div>");
				}
			}

			if (ruleRenderItem.Rule is not null)
			{
				builder.AddContent(129, SingleRuleRenderDelegate(ruleRenderItem));
			}
			else if (ruleRenderItem.RuleGroup is not null)
			{
				// A nested group's content is rendered first by recursion, then its own action
				// menu follows.
				builder.AddContent(130, GroupRuleRenderDelegate(ruleRenderItem.RuleGroup));

				// Mirrors the rule menu, but offers ungrouping instead of creating or leaving a
				// group, and its button gets no Disabled parameter.
				builder.OpenComponent<HexeDropdownMenu>(131);
				builder.AddAttribute(132, "Reference", (RenderFragment<HexeDropdownMenu>)(context => referenceBuilder =>
				{
					referenceBuilder.OpenComponent<HexeIconButton>(133);
					referenceBuilder.AddComponentParameter(134, "Icon", new HexeIconName(HexeWellKnownIconType.MoreVert));
					referenceBuilder.AddComponentParameter(135, "Class", "p-2");
					referenceBuilder.AddComponentParameter(136, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(context.Toggle)));
					referenceBuilder.CloseComponent();
				}));
				builder.AddAttribute(137, "Content", (RenderFragment)(contentBuilder =>
				{
					if (!ruleRenderItem.Position.HasFlag(PositionFlags.IsFirst))
					{
						AddDropdownMenuItem(contentBuilder, 138, () => MoveRuleToPositionAsync(ruleRenderItem, 0), "MoveToTop");
						AddDropdownMenuItem(contentBuilder, 142, () => MoveRuleUpAsync(ruleRenderItem), "MoveUp");
					}

					if (!ruleRenderItem.Position.HasFlag(PositionFlags.IsLast))
					{
						AddDropdownMenuItem(contentBuilder, 146, () => MoveRuleDownAsync(ruleRenderItem), "MoveDown");
						AddDropdownMenuItem(contentBuilder, 150, () => MoveRuleToPositionAsync(ruleRenderItem, null), "MoveToBottom");
					}

					if (!Configuration.AreGroupsDisabled)
					{
						if (ruleRenderItem.Position.HasFlag(PositionFlags.HasGroupBefore))
							AddDropdownMenuItem(contentBuilder, 154, () => MoveRuleIntoGroupAsync(ruleRenderItem, -1), "Sposta nel gruppo sopra");

						if (ruleRenderItem.Position.HasFlag(PositionFlags.HasGroupAfter))
							AddDropdownMenuItem(contentBuilder, 158, () => MoveRuleIntoGroupAsync(ruleRenderItem, 1), "Sposta nel gruppo sotto");

						contentBuilder.OpenComponent<HexeDivider>(162);
						contentBuilder.CloseComponent();

						// Splices the group's items back into the enclosing list at the group's
						// index.
						AddDropdownMenuItem(contentBuilder, 163, () => UngroupRuleAsync(ruleRenderItem), "Rimuovi raggruppamento");
					}

					contentBuilder.OpenComponent<HexeDivider>(167);
					contentBuilder.CloseComponent();

					AddDropdownMenuItem(contentBuilder, 169, () => RemoveRuleAsync(ruleRenderItem), "Remove");
				}));
				builder.CloseComponent();
			}

			builder.CloseElement();
		}

		builder.OpenElement(173, "div");
		builder.AddAttribute(174, "class", "rule-group-actions");

		// While the limit hides root items, a show-more button replaces the add button; once
		// _showAllRules is true the split button returns. Example: a limit of 3 with 5 items shows
		// "(2)".
		if (isRoot && Configuration.LimitVisibleRules is not null && !_showAllRules && rules.Count > Configuration.LimitVisibleRules)
		{
			builder.OpenComponent<HexeButton>(175);
			// A plain EventCallback, so the component re-renders after the flag flips; nothing
			// resets _showAllRules.
			builder.AddComponentParameter(176, "OnClick", EventCallback.Factory.Create(this, () => _showAllRules = true));
			builder.AddAttribute(177, "ChildContent", (RenderFragment)(buttonBuilder =>
			{
				buttonBuilder.AddContent(178, _stringLocalizer["Show more..."].Value);
				buttonBuilder.AddContent(179, " (");
				buttonBuilder.AddContent(180, rules.Count - Configuration.LimitVisibleRules);
				buttonBuilder.AddMarkupContent(181, ")");
			}));
			builder.CloseComponent();
		}
		else
		{
			// The main item adds a rule to this group; when groups are enabled, a second item adds
			// a nested group.
			builder.OpenComponent<HexeSplitButton>(182);
			builder.AddComponentParameter(183, "Size", ButtonSize.Small);
			builder.AddComponentParameter(184, "Color", ButtonColor.Primary);
			builder.AddComponentParameter(185, "Variant", ButtonVariant.Filled);
			// Disabled for the whole builder, or for a group built from a model whose IsDisabled
			// was set.
			builder.AddComponentParameter(186, "Disabled", IsRulesGroupDisabled(rules));
			builder.AddComponentParameter(187, "Name", string.Empty);
			builder.AddAttribute(188, "ChildContent", (RenderFragment)(splitBuilder =>
			{
				splitBuilder.OpenComponent<HexeSplitButtonItem>(189);
				splitBuilder.AddComponentParameter(190, "Id", (int)HexeRuleBuilderAddButtonItem.AddItem);
				// Both create methods record this group's GroupId so that AddOrUpdateRuleAsync
				// later inserts the committed model into the same group.
				splitBuilder.AddComponentParameter(191, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => CreateNewRuleAsync(rules))));
				splitBuilder.AddAttribute(192, "ChildContent", (RenderFragment)(itemBuilder =>
					itemBuilder.AddContent(193, Configuration.AddButtonText ?? _stringLocalizer["Add"].Value)));
				splitBuilder.CloseComponent();

				if (!Configuration.AreGroupsDisabled)
				{
					splitBuilder.OpenComponent<HexeSplitButtonItem>(194);
					splitBuilder.AddComponentParameter(195, "Id", (int)HexeRuleBuilderAddButtonItem.AddGroup);
					splitBuilder.AddComponentParameter(196, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(() => CreateNewRuleGroupAsync(rules))));
					splitBuilder.AddAttribute(197, "ChildContent", (RenderFragment)(itemBuilder =>
						itemBuilder.AddContent(198, Configuration.AddGroupButtonText ?? _stringLocalizer[!isRoot ? "AddSubGroup" : "AddGroup"].Value)));
					splitBuilder.CloseComponent();
				}
			}));
			builder.CloseComponent();
		}

		builder.CloseElement();

		builder.CloseElement();
	};

	/// <summary>
	/// Adds one localized menu item. It uses sequence for the component, sequence+1 for OnClick,
	/// and sequence+2 and +3 for the child content, so callers space their numbers by four.
	/// Example: 52 takes 52–55 and the next item starts at 56.
	/// </summary>
	private void AddDropdownMenuItem(RenderTreeBuilder builder, int sequence, Func<Task> onClick, string localizationKey)
	{
		builder.OpenComponent<HexeDropdownMenuItem>(sequence);
		builder.AddComponentParameter(sequence + 1, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(onClick)));
		builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(itemBuilder =>
			itemBuilder.AddContent(sequence + 3, _stringLocalizer[localizationKey].Value)));
		builder.CloseComponent();
	}

	#endregion
}
