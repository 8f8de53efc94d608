/*
 * Dropdown menu whose open state lives in a popover: IsVisible and Toggle forward to _popover, so
 * while _popover is null IsVisible reports false and Toggle does nothing.
 */
using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.DropdownMenus;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeDropdownMenu : ComponentBase
{
    private Popovers.HexePopover? _popover;

    [Parameter]
    [EditorRequired]
    public RenderFragment<HexeDropdownMenu> Reference { get; set; }

    [Parameter]
    [EditorRequired]
    public RenderFragment Content { get; set; }

    [Parameter] 
    public string Class { get; set; }
    
    [Parameter]
    public string ClassContent { get; set; }

    [Parameter]
    public EventCallback OnVisibilityChange { get; set; }

    public bool IsVisible => _popover?.IsVisible ?? false;

    public void Toggle() => Toggle(null);

    public void Toggle(bool? forceVisible)
    {
        _popover?.Toggle(forceVisible);
    }
}
