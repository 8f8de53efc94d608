using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.CodeDom.Compiler;
using System.Text;

namespace Telvevan.Components.Layout;

#nullable enable

[GeneratedCode(
    "Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator",
    "2026.11.10.1")]
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexePaper
{
    private readonly StringBuilder _cssClassBuilder = new();
    private readonly StringBuilder _styleBuilder = new();

    private string? _cssClass;
    private string? _style;

    /// <summary>
    /// Gets or sets the elevation level used to render the paper element.
    /// </summary>
    [Parameter]
    public int Elevation { get; set; } = 1;

    /// <summary>
    /// Gets or sets a value indicating whether the element should be displayed with an outlined style.
    /// </summary>
    [Parameter]
    public bool Outlined { get; set; }

    /// <summary>
    /// Gets or sets the additional CSS classes to apply to the element.
    /// </summary>
    /// <remarks>Use this parameter to customize the appearance of the element by specifying one or more CSS
    /// classes. Multiple class names can be separated by spaces.</remarks>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Gets or sets the style string applied to the element.
    /// </summary>
    /// <remarks>If specified, this value is used to set the inline CSS style of the element. The style
    /// string should be a valid CSS declaration, such as "background-color: red; font-size: 14px;". If multiple
    /// properties are required, separate them with semicolons.</remarks>
    [Parameter]
    public string? Style { get; set; }

    /// <summary>
    /// Gets or sets the height of the element.
    /// </summary>
    /// <remarks>The value can be specified in any valid CSS length unit, such as pixels (e.g., "100px") or percentages (e.g., "50%").
    /// </remarks>
    [Parameter]
    public string? Height { get; set; }

    /// <summary>
    /// Gets or sets the width of the element.
    /// </summary>
    /// <remarks>The value can be specified in any valid CSS length unit, such as pixels (e.g., "100px") or percentages (e.g., "50%").
    /// </remarks>
    [Parameter]
    public string? Width { get; set; }

    /// <summary>
    /// Gets or sets the maximum height of the element.
    /// </summary>
    [Parameter]
    public string? MaxHeight { get; set; }

    /// <summary>
    /// Gets or sets the maximum width of the element.
    /// </summary>
    [Parameter]
    public string? MaxWidth { get; set; }

    /// <summary>
    /// Gets or sets the minimum height of the element.
    /// </summary>
    [Parameter]
    public string? MinHeight { get; set; }

    /// <summary>
    /// Gets or sets the minimum width of the element.
    /// </summary>
    [Parameter]
    public string? MinWidth { get; set; }

    /// <summary>
    /// Gets or sets the content to be rendered inside the layout element.
    /// </summary>
    [Parameter, EditorRequired]
    public required RenderFragment ChildContent { get; set; }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        if (parametersChanged.Count > 0)
        {
            UpdateStyle();
            UpdateClass();
        }
    }

    private void UpdateStyle()
    {
        if (!string.IsNullOrEmpty(Height))
            _ = _styleBuilder.Append(" height:").Append(Height).Append(';');
        if (!string.IsNullOrEmpty(MaxHeight))
            _ = _styleBuilder.Append(" max-height:").Append(MaxHeight).Append(';');
        if (!string.IsNullOrEmpty(MinHeight))
            _ = _styleBuilder.Append(" min-height:").Append(MinHeight).Append(';');

        if (!string.IsNullOrEmpty(Width))
            _ = _styleBuilder.Append(" width:").Append(Width).Append(';');
        if (!string.IsNullOrEmpty(MaxWidth))
            _ = _styleBuilder.Append(" max-width:").Append(MaxWidth).Append(';');
        if (!string.IsNullOrEmpty(MinWidth))
            _ = _styleBuilder.Append(" min-width:").Append(MinWidth).Append(';');

        _ = _styleBuilder.Length > 0
            ? _styleBuilder.Append(' ').Append(Style)
            : _styleBuilder.Append(Style);

        _style = _styleBuilder.ToString();
        _ = _styleBuilder.Clear();
    }

    private void UpdateClass()
    {
        _cssClassBuilder.Clear().Append("hexe-paper");

        if (Outlined)
        {
            _ = _cssClassBuilder.Append(" hexe-paper-outlined");
        }
        else
        {
            _ = _cssClassBuilder.Append(" hexe-elevation-").Append(Elevation);
        }

        _ = _cssClassBuilder.Append(' ').Append(Class);
        _cssClass = _cssClassBuilder.ToString();
    }
}

#nullable disable
