/*
 * Three size options: Small, Medium and Large, values 0 to 2.
 */
namespace Telvevan.Components.Buttons;

public enum ButtonSize
{
    Small,
    Medium,
    Large
}
