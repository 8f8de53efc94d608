/*
 * Renders typography text whose CSS class string is cached in _cssClass and rebuilt only when a
 * non-empty set of parameter changes is reported. The class combines, in order, the base
 * typography class, the Type class, an optional alignment class, an optional inline-display class
 * and the caller's Class.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Skeleton;
using Microsoft.AspNetCore.Components;
using System.Text;

namespace Telvevan.Components.Typography;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeText
{
    private string? _cssClass;
    private readonly StringBuilder _cssClassBuilder = new();

    [CascadingParameter(Name = "IsLoading")]
    public bool IsLoading { get; set; }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter, EditorRequired]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public HexeTextType Type { get; set; } = HexeTextType.Body1;

    [Parameter]
    public HexeTextAlign Align { get; set; }

    [Parameter]
    public bool Inline { get; set; }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // An empty change set keeps the previous _cssClass.
        if (parametersChanged.Count > 0)
        {
            UpdateClass();
        }
    }

    private void UpdateClass()
    {
        _cssClassBuilder.Clear().Append("hexe-typography")
            .Append(" hexe-typography-").Append(Type.ToStringTypographyType());

        // Inherit is the default alignment, so it adds no class; other values add an align class.
        if (Align is not HexeTextAlign.Inherit)
        {
            _cssClassBuilder.Append(" hexe-typography-align-").Append(Align.ToStringTypographyAlign());
        }

        if (Inline)
        {
            _cssClassBuilder.Append(" hexe-typography-display-inline");
        }

        // Class goes last. A null Class appends nothing and leaves a trailing space after the
        // earlier classes.
        _cssClassBuilder.Append(' ').Append(Class);

        _cssClass = _cssClassBuilder.ToString();
    }
}
