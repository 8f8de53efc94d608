namespace Telvevan.Components.Shared;

internal static class RenbetiaColorHelper
{
    internal static string ToStringColor(RenbetiaColor color)
    {
        // Any value not listed, including ones added later, maps to "default".
        return color switch
        {
            RenbetiaColor.Primary => "primary",
            RenbetiaColor.Info => "info",
            RenbetiaColor.Success => "success",
            RenbetiaColor.Warning => "warning",
            RenbetiaColor.Danger => "danger",
            _ => "default",
        };
    }
}
