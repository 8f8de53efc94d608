using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Telvevan.Components.Shared;
using System;
using System.Text;

namespace Telvevan.Components.Inputs;

/// <summary>
/// A component which defines a group of radio button items.
/// </summary>
/// <typeparam name="T">Type of the value.</typeparam>
[OptimizeSetParameters]
public partial class RenbetiaRadioGroup<T> : HexeInputGroupComponentBase<T>
{
    private string _cssClass;
    private readonly string _elementId = ComponentHelper.CreateUniqueId("rg");
    private readonly StringBuilder _cssClassBuilder = new StringBuilder();

    /// <summary>
    /// The configuration is only passed on to the base input group component.
    /// </summary>
    public RenbetiaRadioGroup(IClientApplicationConfiguration applicationConfiguration) : base(applicationConfiguration)
    {
    }

    /// <summary>
    /// Whether the radio buttons should be rendered inline instead of stacked vertically.
    /// </summary>
    [Parameter]
    public bool Inline { get; set; }

    [ObserveParameterChange(nameof(Inline))]
    private void OnClassInvalidate(bool _) => UpdateClass();

    protected override void UpdateClass()
    {
        // The builder is reused and cleared first, so earlier classes never carry over into a
        // rebuild.
        _cssClassBuilder
            .Clear()
            .Append("renbetia-radio-group ")
            .Append(Inline ? "horizontal" : "vertical");

        if (Disabled)
            _cssClassBuilder.Append(" disabled");
        if (IsReadOnly)
            _cssClassBuilder.Append(" readonly");

        // Class is appended last, so a null Class leaves only a trailing space.
        _cssClassBuilder.Append(' ').Append(Class);

        _cssClass = _cssClassBuilder.ToString();
    }
}
