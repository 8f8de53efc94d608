/*
 * Maps each ProgressColor member to a lowercase color name string with one switch expression, so
 * callers get a fixed text token per enum value.
 */
using System;

namespace Telvevan.Components.Progress
{
    /// <summary>
    /// Converts <see cref="ProgressColor"/> values to their CSS color names.
    /// </summary>
    internal static class ProgressColorHelper
    {
        internal static string ToStringColor(ProgressColor color)
        {
            // Any value not listed, including an undefined numeric enum value, falls through to
            // "neutral" instead of throwing.
            return color switch
            {
                ProgressColor.Primary => "primary",
                ProgressColor.Success => "success",
                ProgressColor.Warning => "warning",
                ProgressColor.Danger => "danger",
                ProgressColor.Contrast => "contrast",
                ProgressColor.Light => "light",
                _ => "neutral"
            };
        }
    }
}
