/*
 * Maps a ButtonVariant to a lowercase name: Filled and Outlined map by name, and any other value
 * gives "flat".
 */
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Buttons;

internal static class ButtonVariantHelper
{
    internal static string ToStringVariant(ButtonVariant variant) => variant switch
    {
        ButtonVariant.Filled => "filled",
        ButtonVariant.Outlined => "outlined",
        _ => "flat"
    };
}
