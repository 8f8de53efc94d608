/*
 * Renders the markup shared by the checkbox subclasses: a root div holding a wrapper around a
 * native checkbox input and its icon, an optional label, and a skeleton placeholder while loading.
 * The state-dependent parts come from the abstract GetInputValue, GetCheckboxIconType and
 * GetCheckboxCssClass, which each subclass answers from its own value. The root class string is
 * the cached _internalCssClass, which UpdateCssClass fills in. A change on the input goes back
 * through OnInputChange, which updates state and that cached class before the next render.
 */
using CommunityToolkit.HighPerformance;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Inputs;

public abstract partial class HexeCheckBoxComponentBase
{
    /// <summary>
    /// Gets the boolean value of the checkbox input.
    /// </summary>
    protected abstract bool GetInputValue();

    /// <summary>
    /// Gets the icon name to display for the current checkbox state.
    /// </summary>
    protected abstract HexeIconName GetCheckboxIconType();

    /// <summary>
    /// Gets the CSS class to apply for the current checkbox state.
    /// </summary>
    protected abstract string GetCheckboxCssClass();

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", _internalCssClass + " " + Class);
        // While loading, display:none; is appended to the caller's Style, so the real checkbox
        // stays in the tree but is hidden, and the skeleton rendered after it takes its place.
        __builder.AddAttribute(2, "style", Style + " " + (IsLoading ? "display:none;" : null));
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "hexe-checkbox-check");
        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "class", "hexe-ripple " + (Disabled ? "disabled" : null));
        __builder.OpenElement(7, "input");
        __builder.AddAttribute(8, "id", _inputElementId);
        __builder.AddAttribute(9, "type", "checkbox");
        __builder.AddAttribute(10, "class", "hexe-checkbox-input");
        __builder.AddAttribute(11, "checked", GetInputValue());
        // Read-only also sets disabled because browsers do not apply readonly to checkbox inputs,
        // so readonly alone would not stop toggling.
        __builder.AddAttribute(12, "disabled", Disabled || IsReadOnly);
        __builder.AddAttribute(13, "readonly", IsReadOnly);
        __builder.AddAttribute(14, "tabindex", TabIndex);
        // A change calls the overridable OnInputChange, where the subclass flips its value and the
        // base rebuilds the CSS class.
        __builder.AddAttribute(15, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnInputChange));
        // Clicks on the input are kept from bubbling to handlers on enclosing elements.
        __builder.AddEventStopPropagationAttribute(16, "onclick", true);
        __builder.CloseElement();
        __builder.AddMarkupContent(17, "\n\n            ");
        __builder.OpenComponent<Icons.HexeIcon>(18);
        __builder.AddComponentParameter(19, "Icon", GetCheckboxIconType());
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(20, "\n\n        <div class=\"hexe-non-input-focus-feedback\"></div>");
        __builder.CloseElement();

        // A non-empty Label is rendered in preference to ChildContent, which is used only when
        // Label is null or empty; either label's for points at the input id, so clicking its text
        // toggles the box.
        if (!string.IsNullOrEmpty(Label))
        {
            __builder.OpenElement(21, "label");
            __builder.AddAttribute(22, "for", _inputElementId);
            __builder.OpenComponent<Typography.HexeText>(23);
            __builder.AddAttribute(24, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(25, Label);
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
        else if (ChildContent is not null)
        {
            __builder.OpenElement(26, "label");
            __builder.AddAttribute(27, "for", _inputElementId);
            __builder.AddContent(28, ChildContent);
            __builder.CloseElement();
        }

        __builder.CloseElement();

        if (IsLoading)
        {
            __builder.OpenElement(29, "div");
            __builder.AddAttribute(30, "class", "hexe-checkbox");
            __builder.OpenComponent<Skeleton.HexeSkeleton>(31);
            __builder.AddComponentParameter(32, "Width", "20px");
            __builder.AddComponentParameter(33, "Height", "20px");
            __builder.CloseComponent();

            // The second, text-sized skeleton appears only when some label content would have been
            // shown.
            if (!string.IsNullOrEmpty(Label) || ChildContent is not null)
            {
                __builder.OpenComponent<Skeleton.HexeSkeleton>(34);
                __builder.AddComponentParameter(35, "Class", "ml-8");
                __builder.AddComponentParameter(36, "Width", "40%");
                __builder.AddComponentParameter(37, "Height", "20px");
                __builder.CloseComponent();
            }

            __builder.CloseElement();
        }
    }
}
