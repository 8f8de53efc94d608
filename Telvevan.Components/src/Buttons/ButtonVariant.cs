/*
 * Three button styles: Flat, Filled and Outlined, values 0 to 2.
 */
namespace Telvevan.Components.Buttons;

public enum ButtonVariant
{
    Flat,
    Filled,
    Outlined
}
