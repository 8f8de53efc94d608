/*
 * Five color options, Neutral through Danger, numbered 0 to 4.
 */
namespace Telvevan.Components.Buttons;

public enum ButtonColor
{
    Neutral,
    Primary,
    Success,
    Warning,
    Danger,
}
