/*
 * Menu entry that handles clicks through InvokeOnClickAsync. A disabled item ignores the click.
 * Otherwise the item toggles the cascading parent menu, then either navigates to Link using
 * ForceLoad or, when Link is null or empty, invokes OnClick. OnClick never runs for an item that
 * has a Link.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.DropdownMenus;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeDropdownMenuItem : ComponentBase
{
    [Inject]
    private Services.Navigation.HexeNavigationService _navigationService { get; set; }
    
    [CascadingParameter]
    public HexeDropdownMenu HexeDropdownMenu { get; set; }

    [Parameter] [EditorRequired] public RenderFragment ChildContent { get; set; }

    [Parameter] 
    public string Class { get; set; }
    
    [Parameter]
    public bool Disabled { get; set; } = false;

    [Parameter]
    public string Link { get; set; }

    [Parameter]
    public bool ForceLoad { get; set; } = false;

    [Parameter]
    public EventCallback OnClick { get; set; }
    
    private Task InvokeOnClickAsync(MouseEventArgs args)
    {
        if (Disabled)
        {
            return Task.CompletedTask;
        }

        // HexeDropdownMenu is used without a null check, so the item must sit inside a cascading
        // HexeDropdownMenu.
        HexeDropdownMenu.Toggle();
        
        if (!string.IsNullOrEmpty(Link))
        {
            _navigationService.NavigateTo(Link, forceLoad: ForceLoad);
        }
        else
        {
            return OnClick.InvokeAsync();
        }

        return Task.CompletedTask;
    }
}
