/*
 * A Blazor switch input that holds its checked state and a cached CSS class string. The class is
 * rebuilt when parameters change and a render is required. It is also rebuilt when the user
 * toggles the input, which sets Checked, fires CheckedChanged without awaiting it, then requests a
 * render.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Skeleton;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using System.Text;

namespace Telvevan.Components.Inputs;

[OptimizeRender]
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeSwitch : ComponentBase
{
    /// <summary>
    /// Reused for every rebuild; clearing it first keeps classes from accumulating.
    /// </summary>
    private readonly StringBuilder _cssClassBuilder = new ();
    private readonly string _inputElementId = ComponentHelper.CreateUniqueId("swi");
    private string? _cssClass;
    private bool _trackParameterChanges = true;

    [CascadingParameter(Name = "IsLoading")] public bool IsLoading { get; set; }

    [Parameter] public RenderFragment? ChildContent { get; set; }

    [Parameter] public string? Label { get; set; }

    [Parameter] public bool Checked { get; set; }

    [Parameter]
    [OptimizeSetParametersMember(IgnoreForRender = true)]
    public EventCallback<bool> CheckedChanged { get; set; }

    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool IsReadOnly { get; set; }

    [Parameter] public int? TabIndex { get; set; }

    [Parameter] public string? Class { get; set; }
    [Parameter] public string? Style { get; set; }

    [ObserveParameterChange]
    void OnParametersChanged(RenbetiaParameterChanges changes)
    {
        if (IsRenderRequired)
        {
            UpdateClass();
        }
    }

    void OnInputChange(ChangeEventArgs args)
    {
        // Any value other than a boxed true, including null, counts as unchecked.
        Checked = args.Value is true;
        // Not awaited, so the class update and render request run without waiting for the parent.
        CheckedChanged.InvokeAsync(Checked).AndForget();

        UpdateClass();
        RequireRender();
    }

    void UpdateClass()
    {
        _cssClassBuilder.Clear().Append("hexe-switch");

        if (Disabled) _cssClassBuilder.Append(" disabled");
        if (IsReadOnly) _cssClassBuilder.Append(" readonly");
        if (Checked) _cssClassBuilder.Append(" checked");

        // A null Class appends nothing, so checked with no Class gives "hexe-switch checked ".
        _cssClassBuilder.Append(' ').Append(Class);

        _cssClass = _cssClassBuilder.ToString();
    }
}
