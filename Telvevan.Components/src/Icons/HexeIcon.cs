using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Text;

namespace Telvevan.Components.Icons;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
[OptimizeRender]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public class HexeIcon : ComponentBase
{
    private string _glyph;
    private string _cssClass;
    private readonly StringBuilder _cssClassBuilder = new StringBuilder();

    private readonly IHexeIconProvider _iconProvider;
    private readonly HexeIconOptions _iconOptions;

    public HexeIcon(IHexeIconProvider iconProvider, HexeIconOptions iconOptions)
    {
        _glyph = string.Empty;

        _iconProvider = iconProvider;
        _iconOptions = iconOptions;
        _trackParameterChanges = true;
    }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter, EditorRequired]
    public HexeIconName Icon { get; set; }

    [Parameter]
    public HexeIconSizeType? Size { get; set; }

    [Parameter]
    public HexeIconVariantType Variant { get; set; }

    [ObserveParameterChange(nameof(Icon))]
    private void OnIconChanged(HexeIconName _)
    {
        _glyph = _iconProvider.GetIconGlyph(Icon);
    }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges _)
    {
        if (IsRenderRequired)
        {
            UpdateClass();
        }
    }

    private void UpdateClass()
    {
        _ = _cssClassBuilder.Clear();

        _ = _cssClassBuilder.Append("hexe-icon");

        var sizeClass = HexeIconSizeTypeHelper.ToStringIconSize(Size ?? _iconOptions.DefaultSize);

        if (!string.IsNullOrEmpty(sizeClass))
        {
            _ = _cssClassBuilder.Append(" hexe-icon-").Append(sizeClass);
        }

        _ = _cssClassBuilder.Append(' ').Append(_iconProvider.GetBaseCssClass(Variant));

        if (!string.IsNullOrEmpty(Class))
        {
            _ = _cssClassBuilder.Append(' ').Append(Class);
        }

        _cssClass = _cssClassBuilder.ToString();
    }

    // --- Generated method ---
    private bool _trackParameterChanges;

    protected bool IsInitialized { get; private set; }

    protected bool IsRenderRequired { get; private set; }

    protected void RequireRender() => this.IsRenderRequired = true;

    protected void ResetRender() => this.IsRenderRequired = false;

    protected override bool ShouldRender()
    {
        bool ret = IsRenderRequired;
        IsRenderRequired = false;
        return ret;
    }

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? pendingTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object?>>? __changes = null;
            var __renderRelevantParameterChangesCount = 0;
            SetParametersAndTrackChanges(parameters, ref __changes, ref __renderRelevantParameterChangesCount);

            if (this.IsInitialized is false || __renderRelevantParameterChangesCount > 0)
            {
                IsRenderRequired = true;
            }

            InvokeObserveParameterChangeMethods(__changes, ref pendingTasks);
        }

        _trackParameterChanges = true;
        var wasInitialized = false;
        wasInitialized = IsInitialized;
        IsInitialized = true;

        if (pendingTasks is not null)
        {
            await Task.WhenAll(pendingTasks);
        }

        if (wasInitialized is false)
        {
            IsRenderRequired = false;
            StateHasChanged();
        }
        else if (IsRenderRequired)
        {
            StateHasChanged();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        var currentIndex = (previousIndex ?? -1) + 1;
        this._trackParameterChanges = false;
        Dictionary<string, object?>? localChanges = null;
        foreach (var param in parameters)
        {
            switch (param.Name)
            {
                case "Class":
                    var __value_Class = (string?)param.Value;

                    if (Class is null && param.Value is null || Class is not null && Class.Equals(param.Value))
                    {
                    }
                    else
                    {
                        var __existing_Class = this.Class;
                        this.Class = __value_Class;
                        (localChanges ??= new Dictionary<string, object?>())[nameof(this.Class)] = __existing_Class;
                        renderRelevantChangeCount++;
                    }

                    break;
                case "Style":
                    var __value_Style = (string?)param.Value;

                    if (Style is null && param.Value is null || Style is not null && Style.Equals(param.Value))
                    {
                    }
                    else
                    {
                        var __existing_Style = this.Style;
                        this.Style = __value_Style;
                        (localChanges ??= new Dictionary<string, object?>())[nameof(this.Style)] = __existing_Style;
                        renderRelevantChangeCount++;
                    }

                    break;
                case "Icon":
                    var __value_Icon = (HexeIconName)param.Value!;

                    if (this.Icon.Equals(param.Value))
                    {
                    }
                    else
                    {
                        var __existing_Icon = this.Icon;
                        this.Icon = __value_Icon;
                        (localChanges ??= new Dictionary<string, object?>())[nameof(this.Icon)] = __existing_Icon;
                        renderRelevantChangeCount++;
                    }

                    break;
                case "Size":
                    var __value_Size = (HexeIconSizeType?)param.Value;

                    if (!this.Size.HasValue && param.Value is null)
                    {
                    }
                    else if (this.Size.HasValue && this.Size.Equals(param.Value))
                    {
                    }
                    else
                    {
                        var __existing_Size = this.Size;
                        this.Size = __value_Size;
                        (localChanges ??= new Dictionary<string, object?>())[nameof(this.Size)] = __existing_Size;
                        renderRelevantChangeCount++;
                    }

                    break;
                case "Variant":
                    var __value_Variant = (HexeIconVariantType)param.Value!;

                    if (this.Variant.Equals(param.Value))
                    {
                    }
                    else
                    {
                        var __existing_Variant = this.Variant;
                        this.Variant = __value_Variant;
                        (localChanges ??= new Dictionary<string, object?>())[nameof(this.Variant)] = __existing_Variant;
                        renderRelevantChangeCount++;
                    }

                    break;
            }
        }

        if (localChanges is { Count: > 0 })
        {
            (changes ??= new Dictionary<int, Dictionary<string, object?>>())[currentIndex] = localChanges;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
        var currentIndex = (previousIndex ?? -1) + 1;
        Dictionary<string, object?>? localChanges = null;
        changes?.TryGetValue(currentIndex, out localChanges);

        if (localChanges is { Count: > 0 })
        {
            if (localChanges.TryGetValue(nameof(Icon), out var __value_Icon))
            {
                OnIconChanged((HexeIconName)__value_Icon!);
            }
        }

        OnParametersChanged(new(localChanges));
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "i");
        __builder.AddAttribute(1, "class", _cssClass);
        __builder.AddAttribute(2, "style", Style);
        __builder.AddAttribute(3, "translate", "no");
        __builder.AddAttribute(4, "aria-hidden", "true");
        __builder.AddContent(5, _glyph);
        __builder.CloseElement();
    }
}
