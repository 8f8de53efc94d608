using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Microsoft.AspNetCore.Components;
using System.Text;

namespace Telvevan.Components.Inputs;

/// <summary>
/// Base class for checkbox components.
/// </summary>
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public abstract partial class HexeCheckBoxComponentBase : ComponentBase
{
    private readonly string _inputElementId = ComponentHelper.CreateUniqueId("cbi");
    private readonly StringBuilder _cssClassBuilder = new(24);
    protected HexeIconName _currentIcon;
    private protected bool _needUIUpdate;
    private string _internalCssClass = null!;

    /// <summary>
    /// Gets or sets whether the component is in loading state (skeleton mode).
    /// </summary>
    [CascadingParameter(Name = nameof(IsLoading))]
    public bool IsLoading { get; set; }

    /// <summary>
    /// Gets or sets the CSS class to apply to the root element.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Gets or sets the CSS style to apply to the root element.
    /// </summary>
    [Parameter]
    public string? Style { get; set; }

    /// <summary>
    /// Gets or sets the label text displayed next to the checkbox.
    /// Used when <see cref="ChildContent"/> is not provided.
    /// </summary>
    [Parameter]
    public string? Label { get; set; }

    /// <summary>
    /// Gets or sets the content to display next to the checkbox.
    /// When set, takes precedence over <see cref="Label"/> for rendering label text.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Gets or sets whether the input element is disabled.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// Gets or sets whether the input element is readonly.
    /// </summary>
    [Parameter]
    public bool IsReadOnly { get; set; }

    /// <summary>
    /// Gets or sets the tabindex of the element.
    /// </summary>
    [Parameter]
    public int? TabIndex { get; set; }

    /// <summary>
    /// Gets or sets the icon name displayed when the checkbox is checked.
    /// </summary>
    [Parameter]
    public HexeIconName CheckedIcon { get; set; } = new HexeIconName(HexeWellKnownIconType.CheckBox);

    /// <summary>
    /// Gets or sets the icon name displayed when the checkbox is unchecked.
    /// </summary>
    [Parameter]
    public HexeIconName UncheckedIcon { get; set; } = new HexeIconName(HexeWellKnownIconType.CheckBoxOutlineBlank);

    /// <summary>
    /// Runs alongside the derived observers. It only sets the flag, and the derived observer reads
    /// and clears it.
    /// </summary>
    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // Uses OR-assignment so a pending request from another observer is never cleared here.
        _needUIUpdate |= parametersChanged.Contains(nameof(Disabled)) || parametersChanged.Contains(nameof(IsReadOnly));
    }

    /// <summary>
    /// Handles the input change event and updates component state.
    /// </summary>
    /// <param name="args">Change event arguments.</param>
    protected virtual void OnInputChange(ChangeEventArgs args)
    {
        // Derived overrides change the value before calling this, so the class reflects the new
        // state.
        UpdateCssClass();
    }

    /// <summary>
    /// Updates the CSS class by combining base class names with component-specific state.
    /// </summary>
    protected void UpdateCssClass()
    {
        // The builder is reused for each update to avoid a new allocation. The initial capacity of
        // 24 fits the longest usual result without growing.
        _cssClassBuilder
            .Clear()
            .Append("hexe-checkbox")
            .Append(' ')
            .Append(GetCheckboxCssClass());

        if (Disabled)
        {
            _cssClassBuilder.Append(" disabled");
        }

        if (IsReadOnly)
        {
            _cssClassBuilder.Append(" readonly");
        }

        // Cached as a string so that rendering does not rebuild it on every pass.
        _internalCssClass = _cssClassBuilder.ToString();
    }

    /// <summary>
    /// Gets whether the component has finished its initial parameter binding.
    /// </summary>
    protected bool IsInitialized { get; private set; }
}
