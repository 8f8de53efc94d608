/*
 * Renders an alert whose icon and action-button color follow its Severity. When the
 * parameter-setting step reports at least one changed parameter, OnParametersChanged maps Severity
 * to an icon and a button color, then rebuilds the CSS class string from Severity and Class.
 * Rendering reads these three cached fields instead of computing them on every render.
 */
using Telvevan.Common.Extensions;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Icons;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using R3;

namespace Telvevan.Components.Alerts;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class RenbetiaAlert : ComponentBase
{
    /// <summary>
    /// Cached class list for the root element, rebuilt by UpdateClass on every reported parameter
    /// change.
    /// </summary>
    private string _internalClass;
    private HexeIconName _icon;
    private ButtonColor _buttonColor;

    [Parameter, EditorRequired]
    public RenderFragment ChildContent { get; set; } = null!;

    [Parameter] public string Class { get; set; }
    [Parameter] public HexeSeverity Severity { get; set; }
    [Parameter] public bool NoIcon { get; set; }
    [Parameter] public string ActionText { get; set; }
    [Parameter] public EventCallback OnActionClick { get; set; }
    [Parameter] public RenderFragment ActionContent { get; set; } = null!;

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // An empty change set means no parameter differed from its previous value, so the cached
        // icon, color and class remain valid.
        if (parametersChanged.Count == 0)
            return;

        (HexeWellKnownIconType icon, ButtonColor color) = Severity switch
        {
            HexeSeverity.Info => (HexeWellKnownIconType.Info, ButtonColor.Primary),
            HexeSeverity.Success => (HexeWellKnownIconType.CheckCircle, ButtonColor.Success),
            HexeSeverity.Warning => (HexeWellKnownIconType.Warning, ButtonColor.Warning),
            HexeSeverity.Danger => (HexeWellKnownIconType.Cancel, ButtonColor.Danger),
            _ => (HexeWellKnownIconType.ArrowRightAlt, ButtonColor.Neutral)
        };

        _icon = new HexeIconName(icon);
        _buttonColor = color;

        // Called on any change, since a new Class alone also alters the class string.
        UpdateClass();
    }

    private void UpdateClass()
    {
        // With Severity Warning and Class "wide" this gives "renbetia-alert warning wide", assuming
        // ToKebabCase lowercases a single word.
        _internalClass = $"renbetia-alert {Severity.ToString().ToKebabCase()} {Class}";
    }
}
