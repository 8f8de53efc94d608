/*
 * Two date picker variants: Default (0) and Large (1).
 */
namespace Telvevan.Components.Inputs.Picker;

public enum HexeDatePickerVariant
{
    Default,
    Large
}
