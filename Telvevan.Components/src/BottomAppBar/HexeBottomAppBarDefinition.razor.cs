using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.BottomAppBar;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeBottomAppBarDefinition : ComponentBase, IDisposable
{
    [CascadingParameter] public HexeBottomAppBar? ParentBottomAppBar { get; set; }

    /// <summary>
    /// Determines if the item is hidden
    /// </summary>
    [Parameter]
    public bool IsHidden { get; set; }

    /// <summary>
    /// The position where the item will appear on the app bar
    /// </summary>
    [Parameter]
    public HexeBottomAppBarPosition Position { get; set; }

    /// <summary>
    /// The order where the item will appear on the app bar within the <see cref="Position"/>
    /// </summary>
    [Parameter]
    public int Order { get; set; }
    
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // Content-only changes are skipped; other parameters such as position, order or visibility
        // change where the item is drawn, so the bar re-renders.
        if (parametersChanged.CountExcept(nameof(ChildContent)) > 0)
        {
            ParentBottomAppBar?.UpdateItemChanges();
        }
    }
    
    /// <summary>
    /// Registration happens when the cascaded bar arrives, so an item outside a bar never calls it.
    /// </summary>
    [ObserveParameterChange(nameof(ParentBottomAppBar))]
    private void OnParentBottomAppBarChanged(HexeBottomAppBar parentBottomAppBar)
    {
        ParentBottomAppBar!.AddItem(this);
    }
    
    /// <summary>
    /// Unregisters on dispose; without this the bar would keep drawing content from a page that is
    /// gone.
    /// </summary>
    public void Dispose()
    {
        ParentBottomAppBar?.RemoveItem(this);
    }
}
