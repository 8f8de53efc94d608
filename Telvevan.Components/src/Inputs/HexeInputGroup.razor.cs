/*
 * Builds the group's CSS class string from the Class, Disabled and IsReadOnly parameters; the base
 * component calls UpdateClass when any of these change and during the first parameter set.
 */
using Telvevan.Components.Helpers;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using System.Text;

namespace Telvevan.Components.Inputs;

public partial class HexeInputGroup<T>(IClientApplicationConfiguration applicationConfiguration)
    : HexeInputGroupComponentBase<T>(applicationConfiguration)
{
    private string? _cssClass;
    private readonly string _elementId = ComponentHelper.CreateUniqueId("ig");
    private readonly StringBuilder _cssClassBuilder = new();

    protected override void UpdateClass()
    {
        // The builder is reused across calls, so clearing it keeps classes from an earlier call
        // from carrying over.
        _cssClassBuilder
            .Clear()
            .Append("hexe-input-group");

        if (Disabled)
        {
            _cssClassBuilder.Append(" disabled");
        }

        if (IsReadOnly)
        {
            _cssClassBuilder.Append(" readonly");
        }

        // Caller-supplied classes come last, after the state classes.
        _cssClassBuilder.Append(' ')
            .Append(Class);

        _cssClass = _cssClassBuilder.ToString();
    }
}
