using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.RuleBuilder;

public partial class HexeRuleBuilder<
    TRuleModel,
    TConditionType,
    TIdentifier >
{
	/// <summary>
	/// Name is part of the state storage key, so it should be unique among builders under the same
	/// parent state handler.
	/// </summary>
	[Parameter]
	[EditorRequired]
	public string? Name { get; set; }

	/// <summary>
	/// Gets or sets the list of rules associated with the rule builder.
	/// </summary>
	[Parameter]
	public List<TRuleModel>? Rules { get; set; }

	/// <summary>
	/// Gets or sets the callback to execute whenever the Rules are updated.
	/// </summary>
	[Parameter]
	public EventCallback<List<TRuleModel>> RulesChanged { get; set; }

	/// <summary>
	/// Gets or sets the template to render a single rule.
	/// </summary>
	[Parameter]
	[EditorRequired]
	public RenderFragment<TRuleModel> ItemContent { get; set; } = null!;

	/// <summary>
	/// Gets or sets a callback to execute whenever an item is selected.
	/// </summary>
	[Parameter]
	public EventCallback<RenbetiaRuleBuilderSelection<TRuleModel>?> OnSelectedItem { get; set; }

	/// <summary>
	/// Gets or sets a function that determines whether a model is a group.
	/// </summary>
	[Parameter]
	[EditorRequired]
	public Func<TRuleModel, bool> IsGroup { get; set; } = null!;

	/// <summary>
	/// Gets or sets a value indicating whether the component is disabled.
	/// </summary>
	[Parameter]
	public bool Disabled { get; set; }

	/// <summary>
	/// Gets or sets the configuration options for the rule builder.
	/// </summary>
	[Parameter]
	[EditorRequired]
	public RenbetiaRuleBuilderConfiguration<TConditionType> Configuration { get; set; } = null!;
}
