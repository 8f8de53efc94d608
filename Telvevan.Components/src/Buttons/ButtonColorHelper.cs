/*
 * Maps a ButtonColor to a lowercase name: Primary, Success, Warning and Danger map by name, and
 * every other value gives "neutral".
 */
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Buttons;

internal static class ButtonColorHelper
{
    internal static string ToStringColor(ButtonColor color) => color switch
    {
        ButtonColor.Primary => "primary",
        ButtonColor.Success => "success",
        ButtonColor.Warning => "warning",
        ButtonColor.Danger => "danger",
        _ => "neutral"
    };
}
