/*
 * Renders a password box inside the shared input container and reports edits to the parent through
 * ValueChanged. The shown text is kept in _inputText, which is copied from Value whenever the base
 * class calls OnValueChanged, and it is sent back only from a change event whose text differs from
 * it. A toggle button flips _showPassword and asks for a re-render, so the input switches between
 * the "text" and "password" types.
 */
using Telvevan.Components.Buttons;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.CodeDom.Compiler;
using System.Threading.Tasks;

namespace Telvevan.Components.Inputs;

public class HexeInputPassword : HexeInputComponentBase<string>
{
    // Internal variables
    public string _inputText;
    /// <summary>
    /// Starts false, so the input first renders masked; only TogglePasswordVisibility changes it.
    /// </summary>
    private bool _showPassword;

    /// <inheritdoc/>
    protected internal override void OnValueChanged()
    {
        // Value is copied as is, with no formatting, so a null Value gives an empty input.
        _inputText = Value;
    }

    // Event handlers
    private Task OnInputTextChangeAsync(ChangeEventArgs args)
    {
        var newText = (string)args.Value;

        // A change event carrying the text already held raises no ValueChanged. This handler does
        // not update _inputText itself; the field follows Value through OnValueChanged.
        if (_inputText == newText)
        {
            return Task.CompletedTask;
        }

        // The new text goes out unaltered, with spaces kept and null or empty strings passed
        // through.
        return ValueChanged.InvokeAsync(newText);
    }

    private void TogglePasswordVisibility()
    {
        _showPassword = !_showPassword;

        // The button's click is wrapped with AsNonRenderingEventHandler, so a render is requested
        // here explicitly. Without these two calls, the input type and the icon would keep showing
        // the old state.
        RequireRender();
        StateHasChanged();
    }

#pragma warning disable 1998
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HexeInputContainer>(0);
        __builder.AddComponentParameter(1, "ChildInputId", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(InputElementId));
        __builder.AddComponentParameter(2, "Class", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Class));
        __builder.AddComponentParameter(3, "Style", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Style));
        __builder.AddComponentParameter(4, "Disabled", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Disabled));
        __builder.AddComponentParameter(5, "IsReadOnly", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsReadOnly));
        __builder.AddComponentParameter(6, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Label));
        __builder.AddComponentParameter(7, "HelperText", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(HelperText));
        __builder.AddComponentParameter(8, "FieldIdentifier", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.Forms.FieldIdentifier>(FieldIdentifier));
        __builder.AddComponentParameter(9, "IsMandatory", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(IsMandatory));
        __builder.AddAttribute(10, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenElement(11, "input");
            __builder2.AddAttribute(12, "id", InputElementId);
            // This is the only place the masking is applied. When _showPassword is true, the
            // browser shows the value in plain text.
            __builder2.AddAttribute(13, "type", _showPassword ? "text" : "password");
            __builder2.AddAttribute(14, "class", "hexe-input-root");
            __builder2.AddAttribute(15, "placeholder", Placeholder);
            __builder2.AddAttribute(16, "disabled", Disabled);
            __builder2.AddAttribute(17, "tabindex", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>(TabIndex));
            __builder2.AddAttribute(18, "readonly", IsReadOnly);
            __builder2.AddAttribute(19, "value", _inputText);
            __builder2.AddAttribute(20, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, Telvevan.Components.Helpers.EventHelper.AsNonRenderingEventHandler<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(OnInputTextChangeAsync)));
            __builder2.CloseElement();
            // The toggle is hidden while the input is disabled or read-only. _showPassword then
            // keeps whatever value it had last.
            if (!Disabled && !IsReadOnly)
            {
                __builder2.OpenComponent<global::Telvevan.Components.Buttons.HexeIconButton>(21);
                __builder2.AddComponentParameter(22, "Class", "hexe-input-additional-icon-button right");
                // The icon shows the action a click would take: the "off" icon while the text is
                // visible, and the plain visibility icon while it is masked.
                __builder2.AddComponentParameter(23, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Telvevan.Components.Icons.HexeIconName>(_showPassword ? HexeIconName.WELL_KNOWN_VISIBILITY_OFF : HexeIconName.WELL_KNOWN_VISIBILITY));
                __builder2.AddComponentParameter(24, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Telvevan.Components.Helpers.EventHelper.AsNonRenderingEventHandler(TogglePasswordVisibility))));
                // A tab index of -1 keeps the toggle out of the keyboard tab order, so Tab moves
                // from the input straight to the next field.
                __builder2.AddComponentParameter(25, "TabIndex", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>(-1));
                __builder2.CloseComponent();
            }
        }
        ));
        // After rendering, this stores the container instance in _inputContainerRef.
        __builder.AddComponentReferenceCapture(26, (__value) =>
        {
            _inputContainerRef = (global::Telvevan.Components.Inputs.HexeInputContainer)__value;
        }
        );
        __builder.CloseComponent();
    }
#pragma warning restore 1998

    /// <summary>
    /// The id is created once per instance with the "inppsw" prefix. It is used both as the input's
    /// id and as the container's ChildInputId, so the two refer to the same element.
    /// </summary>
    public override string InputElementId { get; } = ComponentHelper.CreateUniqueId("inppsw");
}
