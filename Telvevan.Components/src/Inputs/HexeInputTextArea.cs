/*
 * Renders a multi-line text input for a string value inside a HexeInputContainer, with a textarea
 * whose inline style comes from Height, MaxHeight, MaxWidth and Resize. On each tracked parameter
 * set, SetParametersAsync calls SetParametersAndTrackChanges, which first descends to the base
 * levels and then assigns this level's changed parameters, recording old values per level and
 * counting changes. It then asks for a render when needed and calls
 * InvokeObserveParameterChangeMethods, which runs OnParametersChanged so UpdateStyle can rebuild
 * _style. Edited text leaves through ValueChanged, and the shown text comes back through
 * OnValueChanged, which copies Value into _inputText for the next render.
 */
using CommunityToolkit.HighPerformance.Helpers;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.ComponentModel;
using System.Text;

namespace Telvevan.Components.Inputs;

[OptimizeSetParameters]
public class HexeInputTextArea : HexeInputComponentBase<string>
{
    /// <summary>
    /// Reused by every UpdateStyle call and emptied after each, so building the style string needs
    /// no new builder.
    /// </summary>
    private readonly StringBuilder _styleBuilder = new();
#pragma warning disable BL0007
    /// <summary>
    /// Set false at the start of SetParametersAndTrackChanges and back to true only after
    /// base.SetParametersAsync returns, so a SetParametersAsync call that begins in that span skips
    /// the tracking pass.
    /// </summary>
    private bool _trackParameterChanges = true;
#pragma warning restore BL0007

    /// <summary>
    /// Text last written to the textarea's value attribute; incoming change text is compared with
    /// it so an unchanged text raises no ValueChanged.
    /// </summary>
    private string? _inputText;
    /// <summary>
    /// Inline style for the textarea, rebuilt by UpdateStyle; it is an empty string when none of
    /// the four style parameters is set.
    /// </summary>
    private string? _style;

    [Parameter] public string? Height { get; set; }
    [Parameter] public string? MaxHeight { get; set; }
    [Parameter] public string? MaxWidth { get; set; }
    [Parameter] public HexeTextAreaResize? Resize { get; set; }

    /// <summary>
    /// Made once per instance and used both as the textarea id and as the container's ChildInputId.
    /// </summary>
    public override string InputElementId { get; } = ComponentHelper.CreateUniqueId("inptxa");

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // IsRenderRequired is set in SetParametersAsync on the first parameter set or when any
        // level reported a change. OnParametersChanged runs on every tracked set, even when only a
        // base level changed, so the style is also rebuilt after base-level changes.
        if (IsRenderRequired)
        {
            UpdateStyle();
        }
    }

    private Task OnInputTextChangeAsync(ChangeEventArgs args)
    {
        var inputText = (string?)args.Value;

        // _inputText is not written here; only OnValueChanged updates it, from Value.
        if (_inputText == inputText)
        {
            return Task.CompletedTask;
        }

        return ValueChanged.InvokeAsync(inputText);
    }

    protected internal override void OnValueChanged()
    {
        // Keeps the rendered text in step with Value rather than with the raw text from the last
        // change event.
        _inputText = Value;
    }

    private void UpdateStyle()
    {
        // Each set parameter adds one declaration, and an empty string counts as unset. For
        // example, Height "120px" and MaxWidth "40rem" with no Resize give
        // "height:120px;max-width:40rem;".
        if (!string.IsNullOrEmpty(Height))
        {
            _styleBuilder.Append("height:").Append(Height).Append(';');
        }

        if (!string.IsNullOrEmpty(MaxHeight))
        {
            _styleBuilder.Append("max-height:").Append(MaxHeight).Append(';');
        }

        if (!string.IsNullOrEmpty(MaxWidth))
        {
            _styleBuilder.Append("max-width:").Append(MaxWidth).Append(';');
        }

        if (Resize.HasValue)
        {
            // TextAreaResizeHelper turns the Resize value into its CSS keyword; a null Resize adds
            // no declaration.
            _styleBuilder.Append("resize:").Append(TextAreaResizeHelper.ToStringTextAreaResize(Resize.Value)).Append(';');
        }

        _style = _styleBuilder.ToString();
        // Clearing after ToString leaves the shared builder empty, so declarations from one update
        // do not carry into the next.
        _styleBuilder.Clear();
    }

    // Optimized & source-generated override of ComponentBase.SetParametersAsync.
    // Note, this method is called frequently, so it needs to be as efficient as possible.
    // Changing input values are tracked in an efficient way that is still as simple as possible for component users.
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? invokeObserveParameterChangeMethodsTasks = null;

        if (_trackParameterChanges)
        {
            // Old values keyed first by inheritance level, then by parameter name; it stays null
            // when no level changed anything.
            Dictionary<int, Dictionary<string, object?>>? changes = null;
            var renderRelevantChangeCount = 0;
            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);

            if (!IsInitialized || renderRelevantChangeCount > 0)
            {
                // The first set always requests a render, because nothing has been drawn yet;
                // later sets request one only when a tracked value changed at some level.
                RequireRender();
            }

            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);

        // Turned back on after the base has finished, so the next parameter set is tracked again.
        _trackParameterChanges = true;

        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            var parameterChangesTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);

            // Only a pending or faulted task is awaited. Awaiting a faulted one rethrows and skips
            // StateHasChanged; a pending one is followed by a render once the observers finish.
            if (parameterChangesTask.Status != TaskStatus.RanToCompletion && parameterChangesTask.Status != TaskStatus.Canceled)
            {
                await parameterChangesTask;
                StateHasChanged();
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        // Determine the index of the current hierarchical level.
        var index = previousIndex.HasValue ? previousIndex.Value + 1 : default;

        // Disable tracking for this call and any call of the base object, as we handle it explicitly.
        _trackParameterChanges = false;

        // Descend the inheritance chain to establish the base object state.
        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, index);

        // index is 0 for the outermost call, and each base level gets one more, so this class
        // records its changes under 0, its base under 1, and so on.
        Dictionary<string, object?>? changedProperties = null;
        foreach (var parameter in parameters)
        {
            // Only this class's four parameters are handled here; any other name matches no case
            // and is left to the base levels.
            switch (parameter.Name)
            {
                case nameof(Height):
                    var heightValue = (string?) parameter.Value;

                    // Null against null, or Equals with the incoming value, counts as unchanged.
                    // String Equals is ordinal and case-sensitive, so "10PX" after "10px" is a
                    // change, and so is "" after null.
                    if (Height is null && parameter.Value is null || Height is not null && Height.Equals(parameter.Value))
                    {
                        continue;
                    }

                    var oldHeight = Height;
                    Height = heightValue;
                    (changedProperties ??= new Dictionary<string, object?>())[nameof(Height)] = oldHeight;
                    // Each change raises the shared counter, which SetParametersAsync reads to
                    // decide on a render.
                    renderRelevantChangeCount++;

                    break;
                case nameof(MaxHeight):
                    var maxHeightValue = (string?) parameter.Value;

                    if (MaxHeight is null && parameter.Value is null || MaxHeight is not null && MaxHeight.Equals(parameter.Value))
                    {
                        continue;
                    }

                    var oldMaxHeight = MaxHeight;
                    MaxHeight = maxHeightValue;
                    (changedProperties ??= new Dictionary<string, object?>())[nameof(MaxHeight)] = oldMaxHeight;
                    renderRelevantChangeCount++;

                    break;
                case nameof(MaxWidth):
                    var maxWidthValue = (string?) parameter.Value;

                    if (MaxWidth is null && parameter.Value is null || MaxWidth is not null && MaxWidth.Equals(parameter.Value))
                    {
                        continue;
                    }

                    var oldMaxWidth = MaxWidth;
                    MaxWidth = maxWidthValue;
                    (changedProperties ??= new Dictionary<string, object?>())[nameof(MaxWidth)] = oldMaxWidth;
                    renderRelevantChangeCount++;

                    break;
                case nameof(Resize):
                    var resizeValue = (HexeTextAreaResize?) parameter.Value;

                    // When both values are null, nothing is recorded. With Resize set, an equal
                    // incoming value is skipped; any other difference, including a change to null,
                    // is recorded with the old value.
                    if (Resize is not null || parameter.Value is not null)
                    {
                        if (Resize is not null)
                        {
                            if (Resize.Equals(parameter.Value))
                            {
                                continue;
                            }
                        }

                        var oldResize = Resize;
                        Resize = resizeValue;
                        (changedProperties ??= new Dictionary<string, object?>())[nameof(Resize)] = oldResize;
                        renderRelevantChangeCount++;
                    }

                    break;
            }
        }

        // A level is added to changes only when one of its parameters changed, so a lookup for an
        // unchanged level finds nothing.
        if (changedProperties is not null)
        {
            (changes ??= new Dictionary<int, Dictionary<string, object?>>())[index] = changedProperties;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
        // Determine the index of the current hierarchical level.
        var index = previousIndex.HasValue ? previousIndex.Value + 1 : default;

        // Descend the inheritance chain to invoke change tracking for the base object.
        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);

        // Invoke parameter observation on the current hierarchical level.
        Dictionary<string, object?>? parameters = null;
        // parameters stays null when this level had no changes, yet OnParametersChanged still
        // runs.
        changes?.TryGetValue(index, out parameters);
        OnParametersChanged(new RenbetiaParameterChanges(parameters));
    }

    // Primary content, builds the rendering tree for the component.
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HexeInputContainer>(0);
        __builder.AddComponentParameter(1, "ChildInputId", InputElementId);
        // The extra class is appended even when Class is null, which gives " text-area".
        __builder.AddComponentParameter(2, "Class", Class + " text-area");
        __builder.AddComponentParameter(3, "Style", Style);
        __builder.AddComponentParameter(4, "Disabled", Disabled);
        __builder.AddComponentParameter(5, "IsReadOnly", IsReadOnly);
        __builder.AddComponentParameter(6, "Label", Label);
        __builder.AddComponentParameter(7, "HelperText", HelperText);
        __builder.AddComponentParameter(8, nameof(FieldIdentifier), FieldIdentifier);
        // The placeholder height falls back to 66px only when Height is null; an empty Height is
        // passed on as it is.
        __builder.AddComponentParameter(9, "PlaceholderHeight", Height ?? "66px");
        __builder.AddComponentParameter(10, "IsMandatory", IsMandatory);
        __builder.AddAttribute(11, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(12, "textarea");
            __builder2.AddAttribute(13, "id", InputElementId);
            __builder2.AddAttribute(14, "class", "hexe-input-root");
            __builder2.AddAttribute(15, "placeholder", Placeholder);
            __builder2.AddAttribute(16, "disabled", Disabled);
            __builder2.AddAttribute(17, "tabindex", TabIndex);
            __builder2.AddAttribute(18, "readonly", IsReadOnly);
            __builder2.AddAttribute(19, "style", _style);
            __builder2.AddAttribute(20, "value", _inputText);
            __builder2.AddAttribute(21, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, EventHelper.AsNonRenderingEventHandler<ChangeEventArgs>(OnInputTextChangeAsync)));
            __builder2.CloseElement();
        }
        ));
        // Stores the rendered container in the inherited _inputContainerRef field.
        __builder.AddComponentReferenceCapture(22, __value => { _inputContainerRef = (HexeInputContainer)__value; });
        __builder.CloseComponent();
    }
}
