/*
 * Six align-self choices; None is 0 and so the default.
 */
namespace Telvevan.Components.Layout;

public enum FlexAlignSelf
{
    None,
    Start,
    Center,
    End,
    Baseline,
    Stretch
}
