/*
 * Four resize modes: None, Vertical, Horizontal and Both; None is the default.
 */
namespace Telvevan.Components.Inputs;

public enum HexeTextAreaResize
{
    None,
    Vertical,
    Horizontal,
    Both
}
