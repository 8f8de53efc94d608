using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Inputs;

namespace MinoLix.Tests.Components;

/// <summary>
/// A tiny input on the real base HexeInputComponentBase&lt;TValue&gt; (006 Inputs/RenbetiaInputComponentBase.cs), whose
/// level the OptimizeSetParameters generator writes, as it writes this class's level above it.
/// </summary>
[OptimizeSetParameters]
public partial class ProbeInput : HexeInputComponentBase<string>
{
	public List<string> Log { get; } = [];

	public override string InputElementId => "probe";

	protected override void OnValueChanged() => Log.Add($"value {Value}");

	// The base's own [ObserveParameterChange(nameof(Placeholder))] observer.
	protected override void OnPlaceholderChanged(string oldPlaceholder) => Log.Add($"placeholder {oldPlaceholder} -> {Placeholder}");

	[ObserveParameterChange(nameof(Label))]
	private void OnLabelChanged(string oldLabel) => Log.Add($"label {oldLabel} -> {Label}");

	protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, $"{Label}: {Value}");
}

// The members the generator writes (SetParametersAsync, SetParametersAndTrackChanges, InvokeObserveParameterChangeMethods,
// IsInitialized, RequireRender ...) for components of 006 that have no checked-in copy of them.
public class SourceGeneratorTests : BunitContext
{
	[Fact]
	public void Observers_RunWithTheOldValue_OnTheDerivedLevelAndItsBase()
	{
		var cut = Render<ProbeInput>(parameters => parameters.Add(p => p.Placeholder, "name").Add(p => p.Label, "Name").Add(p => p.Value, "a"));
		Assert.Equal(["placeholder  -> name", "value a", "label  -> Name"], cut.Instance.Log);

		cut.Instance.Log.Clear();
		cut.Render(parameters => parameters.Add(p => p.Placeholder, "surname").Add(p => p.Label, "Surname").Add(p => p.Value, "a"));

		// The base level's observers run first; Value is unchanged, so its observer stays quiet.
		Assert.Equal(["placeholder name -> surname", "label Name -> Surname"], cut.Instance.Log);
		Assert.Equal("Surname: a", cut.Markup);
	}

	[Fact]
	public void SameValueAgain_OrAnIgnoreForRenderParameter_DoesNotRenderAgain()
	{
		var cut = Render<HexeButton>(parameters => parameters
			.Add(p => p.Class, "wide")
			.Add(p => p.Color, ButtonColor.Primary)
			.Add(p => p.OnClick, () => { })
			.AddChildContent("Save"));
		Assert.Equal(1, cut.RenderCount);

		cut.Render(parameters => parameters.Add(p => p.Class, "wide").Add(p => p.Color, ButtonColor.Primary));
		Assert.Equal(1, cut.RenderCount);

		// A real change renders, with the class the base level's observer rebuilt.
		cut.Render(parameters => parameters.Add(p => p.Color, ButtonColor.Danger));
		Assert.Equal(2, cut.RenderCount);
		Assert.Contains("danger", cut.Find("button").ClassName);

		// ValueChanged is [OptimizeSetParametersMember(IgnoreForRender = true)] on the input base.
		var input = Render<ProbeInput>(parameters => parameters.Add(p => p.Value, "a"));
		input.Render(parameters => parameters.Add(p => p.ValueChanged, _ => { }));
		Assert.Equal(1, input.RenderCount);
	}
}
