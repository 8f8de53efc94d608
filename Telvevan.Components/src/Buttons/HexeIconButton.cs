/*
 * Renders an icon-only HTML button with a nested icon and, while a cascaded loading flag is set, a
 * fixed-size skeleton placed after the hidden button. SetParametersAsync takes over from the base
 * lifecycle. It copies each incoming parameter by hand, records the previous value of every one
 * that changed, counts the changes that affect markup, and sets IsRenderRequired from that count.
 * The observer OnParametersChanged then rebuilds the cached CSS class string only when a render is
 * pending. ShouldRender consumes the flag, so a parameter set with no relevant change produces no
 * render.
 */
using System.ComponentModel;
using System.Text;
using Telvevan.Components.Annotations;
using Telvevan.Components.Icons;
using Telvevan.Components.Skeleton;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Buttons;

[OptimizeRender]
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public class HexeIconButton : ComponentBase
{
    /// <summary>
    /// Reused by every UpdateClass call, which clears and refills this one buffer. _cssClass holds
    /// the result that BuildRenderTree writes, and it stays null until the first parameter set.
    /// </summary>
    private readonly StringBuilder _cssClassBuilder = new();
    private string? _cssClass;
    /// <summary>
    /// Cleared inside SetParametersAndTrackChanges and turned back on after tracking in
    /// SetParametersAsync, so each call starts with tracking on.
    /// </summary>
    private bool _trackParameterChanges = true;

    protected bool IsInitialized { get; private set; }
    /// <summary>
    /// Set by a markup-relevant parameter change or by RequireRender, and cleared when ShouldRender
    /// reads it, so one setting yields at most one render.
    /// </summary>
    protected bool IsRenderRequired { get; private set; }

    [CascadingParameter(Name = "IsLoading")]
    public bool IsLoading { get; set; }

    [Parameter]
    public int? TabIndex { get; set; }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter]
    public ButtonColor Color { get; set; }

    [Parameter][EditorRequired]
    public HexeIconName Icon { get; set; }

    [Parameter]
    public HexeIconVariantType IconVariant { get; set; } = HexeIconVariantType.Outlined;

    /// <summary>
    /// Changes to this parameter are recorded for observers but not counted, so a parent passing a
    /// fresh callback on each render does not rerender the button. The click handler reads the
    /// property at click time, so the newest callback still runs.
    /// </summary>
    [Parameter][EditorRequired][OptimizeSetParametersMember(IgnoreForRender = true)]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public ButtonVariant Variant { get; set; }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges changes)
    {
        // SetParametersAsync sets IsRenderRequired before observers run. The class is therefore
        // rebuilt on the first call and whenever a counted parameter changed, but not when only
        // OnClick changed.
        if (IsRenderRequired)
        {
            UpdateClass();
        }
    }

    private void UpdateClass()
    {
        // Example: with Disabled false and Class null, the result is the two base classes, the
        // color string, the variant string, then " hexe-ripple " with a trailing space left by the
        // empty Class.
        _cssClassBuilder
            .Clear()
            .Append("hexe-button-root hexe-icon-button")
            .Append(' ')
            .Append(ButtonColorHelper.ToStringColor(Color))
            .Append(' ')
            .Append(ButtonVariantHelper.ToStringVariant(Variant));

        if (!Disabled)
        {
            _cssClassBuilder.Append(" hexe-ripple");
        }

        _cssClassBuilder
            .Append(' ')
            .Append(Class);

        _cssClass = _cssClassBuilder.ToString();
    }

    protected void RequireRender()
    {
        IsRenderRequired = true;
    }

    protected void ResetRender()
    {
        IsRenderRequired = false;
    }

    protected override bool ShouldRender()
    {
        // Reading the flag also clears it, so a later StateHasChanged with no new change or
        // RequireRender does not render again.
        var shouldRender = IsRenderRequired;
        IsRenderRequired = false;
        return shouldRender;
    }

    /// <summary>
    /// Base SetParametersAsync is never called, so OnInitialized and OnParametersSet overrides do
    /// not run, and parameters are assigned only through SetParametersAndTrackChanges.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // Stays null unless an observer adds tasks; the one observer here is synchronous and adds
        // none.
        List<Task>? pendingTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object?>?>? changes = null;
            var renderRelevantChangeCount = 0;
            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);

            // The first call always requires a render, so the class string is built even when
            // every parameter keeps its default.
            if (!IsInitialized || renderRelevantChangeCount > 0)
            {
                IsRenderRequired = true;
            }

            InvokeObserveParameterChangeMethods(changes, ref pendingTasks);
        }

        _trackParameterChanges = true;

        var wasInitialized = IsInitialized;
        IsInitialized = true;

        if (pendingTasks != null)
        {
            await Task.WhenAll(pendingTasks);
        }

        if (!wasInitialized)
        {
            // ComponentBase renders on its first StateHasChanged without asking ShouldRender, so
            // clearing the flag here keeps it from causing a second, unneeded render later.
            IsRenderRequired = false;
            StateHasChanged();
        }
        else if (IsRenderRequired)
        {
            // StateHasChanged asks ShouldRender, which returns this flag and clears it.
            StateHasChanged();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>?>? changes, ref int renderRelevantChangeCount, int? previousIndex = default)
    {
        // Lifted arithmetic turns a null previousIndex into 0 and a previousIndex of 0 into 1, so
        // each level stores its changes under its own key in changes.
        var index = previousIndex + 1 ?? 0;
        _trackParameterChanges = false;

        // Created only on the first detected change, so a call with no changes adds nothing and
        // leaves changes null.
        Dictionary<string, object?>? c = null;

        foreach (var p in parameters)
        {
            switch (p.Name)
            {
                case nameof(IsLoading):
                    if (!IsLoading.Equals(p.Value))
                    {
                        var previousIsLoading = IsLoading;
                        IsLoading = (bool)p.Value!;
                        (c ??= new())[nameof(IsLoading)] = previousIsLoading;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(TabIndex):
                    // Skips when old and new are both null; otherwise it compares the values. For
                    // example, 2 then 2 is no change, while null then 3 is a change recorded with
                    // previous value null.
                    if ((TabIndex != null || p.Value != null) && (TabIndex == null || !TabIndex!.Equals(p.Value)))
                    {
                        var previousTabIndex = TabIndex;
                        TabIndex = (int?)p.Value!;
                        (c ??= new())[nameof(TabIndex)] = previousTabIndex;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(Class):
                    if ((Class != null || p.Value != null) && (Class == null || !Class!.Equals(p.Value)))
                    {
                        var previousClass = Class;
                        Class = (string?)p.Value!;
                        (c ??= new())[nameof(Class)] = previousClass;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(Style):
                    if ((Style != null || p.Value != null) && (Style == null || !Style!.Equals(p.Value)))
                    {
                        var previousStyle = Style;
                        Style = (string?)p.Value!;
                        (c ??= new())[nameof(Style)] = previousStyle;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(Color):
                    if (!Color.Equals(p.Value))
                    {
                        var previousColor = Color;
                        Color = (ButtonColor)p.Value!;
                        (c ??= new())[nameof(Color)] = previousColor;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(Icon):
                    if (!Icon.Equals(p.Value))
                    {
                        var previousIcon = Icon;
                        Icon = (HexeIconName)p.Value!;
                        (c ??= new())[nameof(Icon)] = previousIcon;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(IconVariant):
                    if (!IconVariant.Equals(p.Value))
                    {
                        var previousIconVariant = IconVariant;
                        IconVariant = (HexeIconVariantType)p.Value!;
                        (c ??= new())[nameof(IconVariant)] = previousIconVariant;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(OnClick):
                    if (!OnClick.Equals(p.Value))
                    {
                        var previousOnClick = OnClick;
                        OnClick = (EventCallback)p.Value!;
                        (c ??= new())[nameof(OnClick)] = previousOnClick;
                    }
                    break;
                case nameof(Disabled):
                    if (!Disabled.Equals(p.Value))
                    {
                        var previousDisabled = Disabled;
                        Disabled = (bool)p.Value!;
                        (c ??= new())[nameof(Disabled)] = previousDisabled;
                        renderRelevantChangeCount += 1;
                    }
                    break;
                case nameof(Variant):
                    if (!Variant.Equals(p.Value))
                    {
                        var previousVariant = Variant;
                        Variant = (ButtonVariant)p.Value!;
                        (c ??= new())[nameof(Variant)] = previousVariant;
                        renderRelevantChangeCount += 1;
                    }
                    break;
            }
        }

        // Only a level with at least one change gets an entry.
        if (c != null)
        {
            (changes ??= new())[index] = c;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>?>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = default)
    {
        var index = previousIndex + 1 ?? 0;
        Dictionary<string, object?>? c = null;
        // When there is no entry for this index, c stays null and the observer still runs with
        // that null map.
        changes?.TryGetValue(index, out c);

        var parameterChanges = new RenbetiaParameterChanges(c);
        OnParametersChanged(parameterChanges);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "button");

        __builder.AddAttribute(1, "type", "button");
        __builder.AddAttribute(2, "class", _cssClass);
        // While loading, the button stays in the tree but is hidden by the appended display:none,
        // and the skeleton rendered after it takes its place. With Style null and IsLoading false,
        // the value is a single space.
        __builder.AddAttribute(3, "style", Style + " " + (IsLoading ? "display:none;" : null));
        // Blazor omits a boolean attribute whose value is false, so an enabled button carries no
        // disabled attribute.
        __builder.AddAttribute(4, "disabled", Disabled);
        // A value of -1 takes a disabled button out of the tab order, and a null TabIndex leaves
        // the attribute out.
        __builder.AddAttribute(5, "tabindex", Disabled ? -1 : TabIndex);

        // Click handler that properly awaits EventCallback
        // and suppresses Blazor's implicit returned-task rerender
        __builder.AddAttribute(6, "onclick",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this,
                Helpers.EventHelper.AsNonRenderingEventHandler(() => OnClick.InvokeAsync())));

        // Keeps the click from bubbling to onclick handlers on ancestor elements.
        __builder.AddEventStopPropagationAttribute(7, "onclick", true);

        // Icon component with full parameters
        __builder.OpenComponent<HexeIcon>(8);
        __builder.AddComponentParameter(9, "Icon", Icon);
        __builder.AddComponentParameter(10, "Variant", IconVariant);
        __builder.AddComponentParameter(11, "Size", (HexeIconSizeType?)HexeIconSizeType.Medium);
        __builder.CloseComponent();

        // The button closes before the skeleton is added, so the skeleton is a sibling and stays
        // visible while the button is hidden.
        __builder.CloseElement();

        // Loading skeleton
        if (IsLoading)
        {
            // Filled buttons get a 21px skeleton and every other variant gets a 33px one.
            if (Variant == ButtonVariant.Filled)
            {
                // Each branch has its own sequence numbers, so if Variant changes while loading,
                // the diff replaces the skeleton component instead of updating its size.
                __builder.OpenComponent<HexeSkeleton>(12);
                __builder.AddComponentParameter(13, "Width", "21px");
                __builder.AddComponentParameter(14, "Height", "21px");
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenComponent<HexeSkeleton>(15);
                __builder.AddComponentParameter(16, "Width", "33px");
                __builder.AddComponentParameter(17, "Height", "33px");
                __builder.CloseComponent();
            }
        }
    }
}
