/*
 * Maps a ButtonSize to a lowercase name: Medium and Large map by name, and any other value gives
 * "small".
 */
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Buttons;

internal static class ButtonSizeHelper
{
    internal static string ToStringSize(ButtonSize size) => size switch
    {
        ButtonSize.Medium => "medium",
        ButtonSize.Large => "large",
        _ => "small"
    };
}
