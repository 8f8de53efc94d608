/*
 * Seven cross-axis alignment choices; Stretch is 0 and so the default.
 */
namespace Telvevan.Components.Layout;

internal enum LayoutAlignCross
{
    Stretch,
    Start,
    Center,
    End,
    SpaceAround,
    SpaceBetween,
    Baseline
}
