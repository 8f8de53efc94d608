using Telvevan.Components.Popovers;

namespace Telvevan.Components.Services.Popover;

/// <summary>
/// Represents a popover event request to add a new popover
/// </summary>
/// <remarks>
/// This is made internal to avoid exposing the popover reference to the outside world
/// </remarks>
internal delegate void PopoverAddRequestEventDelegate(HexePopoverInstance popoverInstance);

/// <summary>
/// Represents a popover event request to remove a popover
/// </summary>
/// <remarks>
/// This is made internal to avoid exposing the popover reference to the outside world
/// </remarks>
internal delegate void PopoverRemoveRequestEventDelegate(HexePopoverInstance popoverInstance);

/// <summary>
/// Represents a popover container render request
/// </summary>
/// <remarks>
/// This is made internal to avoid exposing the popover container reference to the outside world
/// </remarks>
internal delegate void PopoverRenderRequestedEventDelegate();
