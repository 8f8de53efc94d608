namespace Telvevan.Components.Popovers;

/// <summary>
/// Popover placement
/// </summary>
public enum HexePopoverPlacementType
{
    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>top</c>
    /// </summary>
    Top,

    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>right</c>
    /// </summary>
    Right,

    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>bottom</c>
    /// </summary>
    Bottom,

    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>left</c>
    /// </summary>
    Left,

    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>top-start</c>
    /// </summary>
    TopStart,

    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>right-start</c>
    /// </summary>
    RightStart,

    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>bottom-start</c>
    /// </summary>
    BottomStart,

    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>left-start</c>
    /// </summary>
    LeftStart,

    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>top-end</c>
    /// </summary>
    TopEnd,

    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>right-end</c>
    /// </summary>
    RightEnd,

    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>bottom-end</c>
    /// </summary>
    BottomEnd,

    /// <summary>
    /// <see cref="Popper.js"/> textual placement is <c>left-end</c>
    /// </summary>
    LeftEnd,
}
