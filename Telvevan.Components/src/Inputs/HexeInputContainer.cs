/*
 * Wraps a child input in a labelled container that renders a label, the input area with an
 * outlined border, and either helper text or a validation message, or skeleton placeholders while
 * the cascaded IsLoading flag is true. OnEditContextChanged subscribes to the cascaded
 * EditContext's validation events. On each event the component reads the newest message for
 * FieldIdentifier, rebuilds its CSS classes and re-renders. UpdateClasses caches the class strings
 * in fields, and BuildRenderTree only reads those cached values. Dispose removes the subscription
 * from the current EditContext.
 */
using System.Text;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Skeleton;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Inputs;

[OptimizeSetParameters]
public partial class HexeInputContainer : ComponentBase, IDisposable
{
    #region ----------- Properties -----------
    [CascadingParameter(Name = "IsLoading")]
    public bool IsLoading { get; set; }

    [CascadingParameter]
    private EditContext? EditContext { get; set; }

    [Parameter, EditorRequired]
    public RenderFragment ChildContent { get; set; } = null!;

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter, EditorRequired]
    public string Label { get; set; } = null!;

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public string? HelperText { get; set; }

    [Parameter]
    public FieldIdentifier FieldIdentifier { get; set; }

    [Parameter, EditorRequired]
    public string? ChildInputId { get; set; }

    [Parameter]
    public EventCallback OnLabelClick { get; set; }

    [Parameter]
    public bool IsMandatory { get; set; }

    // Dimensionnement du composant fictif pour le chargement
    [Parameter]
    public string? PlaceholderHeight { get; set; }

    [Parameter]
    public bool IsReadOnly { get; set; }
    #endregion

    #region ----------- Fields -----------
    // Class: Outlined
    private string _labelAndInputOutlinedCssClass = null!;
    private readonly StringBuilder _labelAndInputOutlinedCssClassBuilder = new();

    // Class: container
    private string _containerClass = null!;

    // Class: Helper
    private string _helperTextClass = null!;

    // HandleValidationStateChanged
    private string? _errorMessage;
    #endregion

    /// <summary>
    /// Kept as a named method so the same delegate can be both added and removed, in
    /// OnEditContextChanged and Dispose.
    /// </summary>
    private void HandleValidationStateChanged(object? sender, ValidationStateChangedEventArgs? args)
    {
        ValidationStateChanged();
    }

    [ObserveParameterChange(nameof(EditContext))]
    private void OnEditContextChanged(EditContext? oldValue)
    {
        // Moves the subscription from the previous context to the new one, so a replaced
        // EditContext no longer calls into this component.
        if (oldValue is not null)
        {
            oldValue.OnValidationStateChanged -= HandleValidationStateChanged;
        }

        if (EditContext is not null)
        {
            EditContext.OnValidationStateChanged += HandleValidationStateChanged;
        }
    }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // Class rebuilding is skipped when the change set is empty.
        if (parametersChanged.Count > 0)
        {
            UpdateClasses();
        }
    }

    #region ----------- Implementation IDisposable / IAsyncDisposable methods -------------
    public void Dispose()
    {
        // With no EditContext there is nothing to unsubscribe, so this also returns before
        // GC.SuppressFinalize.
        if (EditContext is null)
            return;

        EditContext.OnValidationStateChanged -= HandleValidationStateChanged;

        GC.SuppressFinalize(this);
    }
    #endregion

    #region Aux Validation Fluent
    internal void ValidationStateChanged()
    {
        if (EditContext is null)
            return;

        // When several messages exist for the field, the last one is shown; for example
        // ["Required", "Too short"] gives "Too short". It is null when there are none, which
        // clears every error class below.
        _errorMessage = EditContext.GetValidationMessages(FieldIdentifier).LastOrDefault();
        UpdateClasses();

        // The event comes from the EditContext rather than from this component's own parameters or
        // UI events, so it must request a render itself.
        StateHasChanged();
    }
    #endregion

    /// <summary>
    /// Valid Blazor Label Click Events
    /// </summary>
    /// <returns></returns>
    private Task InvokeLabelClick()
    {
        // Clicks on a disabled or read-only label do nothing; this matches the clickable-label
        // condition in UpdateLabelAndInputOutlinedClass.
        if (Disabled || IsReadOnly)
            return Task.CompletedTask;

        return OnLabelClick.InvokeAsync();
    }

    #region ----------- Update classes -------------
    private void UpdateClasses()
    {
        UpdateLabelAndInputOutlinedClass();
        UpdateContainerClass();
        UpdateHelperTextClass();
    }

    private void UpdateLabelAndInputOutlinedClass()
    {
        // The builder is reused across calls, so it must be cleared first or classes would pile
        // up. Each class carries a leading space so the result can follow another class; for
        // example Disabled plus IsMandatory gives " input-disabled mandatory".
        _labelAndInputOutlinedCssClassBuilder.Clear();

        if (Disabled)
        {
            _labelAndInputOutlinedCssClassBuilder.Append(" input-disabled");
        }

        if (!string.IsNullOrEmpty(_errorMessage))
        {
            _labelAndInputOutlinedCssClassBuilder.Append(" input-error");
        }

        // The label is styled as clickable only when a handler exists and InvokeLabelClick would
        // actually call it.
        if (OnLabelClick.HasDelegate && !Disabled && !IsReadOnly)
        {
            _labelAndInputOutlinedCssClassBuilder.Append(" clickable-label");
        }

        if (IsMandatory)
        {
            _labelAndInputOutlinedCssClassBuilder.Append(" mandatory");
        }

        _labelAndInputOutlinedCssClass = _labelAndInputOutlinedCssClassBuilder.ToString();
    }

    private void UpdateContainerClass()
    {
        if (!string.IsNullOrEmpty(_errorMessage))
        {
            _containerClass = "input-error";
        }
        else
        {
            // A null value makes the render-time concatenation produce just the base class
            // followed by a trailing space.
            _containerClass = null!;
        }
    }

    private void UpdateHelperTextClass()
    {
        if (!string.IsNullOrEmpty(_errorMessage))
        {
            _helperTextClass = "input-error";
        }
        else
        {
            _helperTextClass = null!;
        }
    }
    #endregion

    #region ----------- Render -------------
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // A null Class yields "hexe-input-container " with a trailing space.
        builder.AddAttribute(1, "class", "hexe-input-container " + Class);
        builder.AddAttribute(2, "style", Style);

        // Skeletons are added alongside the real markup rather than replacing it. The label and
        // control are hidden with display:none, so the child content stays in the render tree
        // while loading.
        if (IsLoading)
        {
            // The label-sized skeleton appears only when a real label would be rendered.
            if (!string.IsNullOrEmpty(Label))
            {
                builder.OpenComponent<HexeSkeleton>(3);
                builder.AddComponentParameter(4, "Class", "mb-4");
                builder.AddComponentParameter(5, "Width", "25%");
                builder.AddComponentParameter(6, "Height", "19px");
                builder.CloseComponent();
            }

            builder.OpenComponent<HexeSkeleton>(7);
            builder.AddComponentParameter(8, "Width", "100%");
            // Falls back to 33px when no placeholder height is given.
            builder.AddComponentParameter(9, "Height", PlaceholderHeight ?? "33px");
            builder.CloseComponent();
        }

        if (!string.IsNullOrEmpty(Label))
        {
            builder.OpenElement(10, "label");
            builder.AddAttribute(11, "for", ChildInputId);
            builder.AddAttribute(12, "class", _labelAndInputOutlinedCssClass);
            builder.AddAttribute(13, "style", IsLoading ? "display:none;" : null);
            // The click is routed through InvokeLabelClick, which applies the disabled and
            // read-only check.
            builder.AddAttribute(14, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(InvokeLabelClick)));

            builder.OpenElement(15, "span");
            builder.AddContent(16, Label);
            builder.CloseElement();

            if (IsMandatory)
            {
                // Mandatory fields get an asterisk after the label text, inside the label element.
                builder.AddMarkupContent(17, "<span class=\"mandatory-indicator\">*</span>");
            }

            builder.CloseElement();
        }

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "hexe-input-control");
        builder.AddAttribute(20, "style", IsLoading ? "display:none;" : null);

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "hexe-input-control-input-container " + _containerClass);

        builder.OpenElement(23, "div");
        // Uses the same class string as the label, so disabled, error, clickable and mandatory
        // states style both elements.
        builder.AddAttribute(24, "class", "hexe-input " + _labelAndInputOutlinedCssClass);
        builder.AddContent(25, ChildContent);
        // The outlined border is a separate element placed after the child input.
        builder.AddMarkupContent(26, "<div class=\"input-outlined-border\"></div>");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // The helper container is emitted in every state; while loading it is left empty.
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "hexe-input-control-helper-container");

        if (!IsLoading && string.IsNullOrEmpty(_errorMessage))
        {
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "hexe-input-helper-text " + _helperTextClass);
            builder.AddContent(32, HelperText);
            builder.CloseElement();
        }
        else if (!IsLoading)
        {
            // Reached when not loading and an error message is present; the message replaces
            // HelperText entirely.
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "hexe-input-helper-text validation-message");
            builder.AddContent(35, _errorMessage);
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }
    #endregion
}
