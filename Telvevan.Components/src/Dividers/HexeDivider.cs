using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;
using System.Text;

namespace Telvevan.Components.Dividers;

/// <summary>
/// Represents the divider component.
/// </summary>
[OptimizeRender]
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeDivider : ComponentBase
{
    /// <summary>
    /// Reused across updates to avoid a new builder on each parameter change; it is cleared before
    /// every rebuild.
    /// </summary>
    private readonly StringBuilder _cssClassBuilder = new StringBuilder();

    private string _cssClass;

    #region Public Properties

    /// <summary>
    /// Gets or sets additional CSS classes of the divider.
    /// </summary>
    [Parameter]
    public string Class { get; set; }

    /// <summary>
    /// Gets or sets the inline style of the divider.
    /// </summary>
    [Parameter]
    public string Style { get; set; }

    /// <summary>
    /// Gets or sets whether the divider is used within a flex container.
    /// </summary>
    [Parameter]
    public bool IsWithinFlexContainer { get; set; } = false;

    /// <summary>
    /// Gets or sets whether the divider should appear as a vertical bar.
    /// </summary>
    [Parameter]
    public bool IsVertical { get; set; } = false;

    /// <summary>
    /// Gets or sets the divider type. <see cref="DividerType"/> for more information.
    /// </summary>
    [Parameter]
    public DividerType DividerType { get; set; }

    #endregion

    /// <summary>
    /// Called from the generated SetParametersAsync on every tracked parameter set, before the
    /// render decision is applied.
    /// </summary>
    [ObserveParameterChange]
    private void OnParametersChanged(Annotations.RenbetiaParameterChanges parameterChanges)
    {
        // Classes are rebuilt only when a render is due, i.e. on first set or when any parameter
        // differs; otherwise the cached string stays valid.
        if (IsRenderRequired)
        {
            UpdateClasses();
            // Queues the render now; ShouldRender then clears the flag, so later calls in the same
            // pass render only if the flag is set again.
            StateHasChanged();
        }
    }

    private void UpdateClasses()
    {
        // Order matters for the resulting string, e.g. Middle, vertical, Class "x" gives
        // "hexe-divider hexe-divider-middle hexe-divider-vertical x".
        _cssClassBuilder.Clear()
        .Append("hexe-divider")
        .Append(" hexe-divider-").Append(DividerTypeHelper.ToStringDividerType(DividerType));

        if (IsWithinFlexContainer)
        {
            _cssClassBuilder.Append(" hexe-divider-within-flex-container");
        }

        if (IsVertical)
        {
            _cssClassBuilder.Append(" hexe-divider-vertical");
        }

        // Appended even when Class is null or empty, leaving a trailing space, which CSS ignores.
        _cssClassBuilder.Append(' ').Append(Class);

        _cssClass = _cssClassBuilder.ToString();
    }
}
