using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Skeleton;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeSkeleton : ComponentBase
{
    /// <summary>
    /// Set only by UpdateClass, on the first pass and whenever a parameter change has been
    /// observed.
    /// </summary>
    private string _internalClass = default!;

    [Parameter]
    public string? Width { get; set; }

    [Parameter]
    public string Height { get; set; } = "1em";

    [Parameter]
    public string? Style { get; set; }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public HexeSkeletonType SkeletonType { get; set; }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // After the first pass, a pass with no changed parameters keeps the previous class string
        // rather than rebuilding it.
        if (parametersChanged.Count > 0 || _internalClass is null)
        {
            UpdateClass();
        }
    }

    private void UpdateClass()
    {
        var sizeClass = SkeletonType switch
        {
            HexeSkeletonType.Text => " skeleton-text",
            HexeSkeletonType.Circle => " skeleton-circle",
            _ => null
        };

        _internalClass = $"hexe-skeleton-layout {sizeClass} {Class}";
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", _internalClass);
        // Width and Height go into both min and max, which pins the block to exactly that size; a
        // null Width leaves those declarations empty.
        builder.AddAttribute(2, "style", $"min-width:{Width}; min-height:{Height}; max-width:{Width}; max-height:{Height}; {Style}");
        builder.CloseElement();
    }
}
