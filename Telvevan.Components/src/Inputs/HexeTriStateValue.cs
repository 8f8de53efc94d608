/*
 * Three checkbox states; Unchecked is 0 and so the default.
 */
namespace Telvevan.Components.Inputs;

public enum HexeTriStateValue
{
    Unchecked,
    Checked,
    Indeterminate
}
