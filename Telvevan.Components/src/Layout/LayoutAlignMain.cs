namespace Telvevan.Components.Layout;

/// <summary>
/// Main axis aligning for <see cref="LayoutDirection"/>
/// </summary>
/// <remarks>
/// Default is <see cref="Start"/>
/// </remarks>
internal enum LayoutAlignMain
{
    /// <summary>
    /// Children items will be aligned at the start of the parent, as if brought by a <see cref="Start"/>
    /// </summary>
    Start,

    /// <summary>
    /// Children items will be aligned at the center of the parent, as if brought by a <see cref="Center"/>
    /// </summary>
    Center,

    /// <summary>
    /// Children items will be aligned at the end of the parent, as if brought by a <see cref="End"/>
    /// </summary>
    End,

    /// <summary>
    /// Children items will be spaced around the parent, as if brought by a <see cref="SpaceAround"/>
    /// </summary>
    SpaceAround,

    /// <summary>
    /// Children items will be spaced between the parent, as if brought by a <see cref="SpaceBetween"/>
    /// </summary>
    SpaceBetween,

    /// <summary>
    /// Children items will be spaced evenly within the parent, as if brought by a <see cref="SpaceEvenly"/>
    /// </summary>
    SpaceEvenly,
}
