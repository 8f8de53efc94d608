/*
 * Declares the popover service; its add, remove and render events and its show and hide calls are
 * internal, so only this assembly can drive popovers.
 */
using System.ComponentModel;
using Telvevan.Components.Popovers;

namespace Telvevan.Components.Services.Popover;

/// <summary>
/// Hides the interface from editor completion lists.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public interface IHexePopoverService
{
    #region --- START Delegates ---
    internal event PopoverAddRequestEventDelegate? OnPopoverAddRequest;

    internal event PopoverRemoveRequestEventDelegate? OnPopoverRemoveRequest;

    internal event PopoverRenderRequestedEventDelegate? OnRenderRequest;
    #endregion --- END Delegates ---

    internal void Show(HexePopoverInstance popoverInstance);

    internal void Hide(HexePopoverInstance popoverInstance);

    internal void RequestRender();
}
