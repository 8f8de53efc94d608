/*
 * Turns an enum value into a route segment by passing its name through ToKebabCase, returning null
 * for a null value.
 */
using Telvevan.Common.Extensions;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Helpers;

public static class UrlBuilderHelper
{
    [return: NotNullIfNotNull(nameof(value))]
    public static string? GetRouteParam<TEnum>(TEnum value) where TEnum : Enum
    {
        if (value == null)
        {
            return null;
        }

        return value.ToString().ToKebabCase();
    }
}
