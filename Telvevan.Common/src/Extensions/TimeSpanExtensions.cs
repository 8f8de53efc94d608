/*
 * Formats TimeSpan values as short text and converts them to a time of day.
 */
using System;

namespace Telvevan.Common.Extensions;

public static class TimeSpanExtensions
{
    public static string ToHourMinutesString(this TimeSpan timeSpan)
    {
        // hh is the hours component only, so days are dropped: 1 day 2 hours 5 minutes gives
        // "02:05".
        return timeSpan.ToString(@"hh\:mm");
    }
    
    public static string ToReadableString(this TimeSpan timeSpan)
    {
        var buffer = new System.Text.StringBuilder();
        // Only positive components are written, separated by spaces, so 1 day 0 hours 5 minutes 3
        // seconds gives "1d 5m 3s".
        if (timeSpan.Days > 0)
        {
            buffer.Append($"{timeSpan.Days}d");
        }

        if (timeSpan.Hours > 0)
        {
            if (buffer.Length > 0)
            {
                buffer.Append(' ');
            }

            buffer.Append($"{timeSpan.Hours}h");
        }

        if (timeSpan.Minutes > 0)
        {
            if (buffer.Length > 0)
            {
                buffer.Append(' ');
            }

            buffer.Append($"{timeSpan.Minutes}m");
        }

        if (timeSpan.Seconds > 0)
        {
            if (buffer.Length > 0)
            {
                buffer.Append(' ');
            }

            buffer.Append($"{timeSpan.Seconds}s");
        }

        // Milliseconds appear only when no larger unit was written: 250 ms gives "250ms", and zero
        // gives "0ms".
        if (buffer.Length == 0)
        {
            buffer.Append($"{timeSpan.Milliseconds}ms");
        }

        return buffer.ToString();
    }
    
    /// <summary>
    /// Convert a <see cref="TimeSpan"/> to <see cref="TimeOnly"/>
    /// </summary>
    /// <param name="timeSpan">Source <see cref="TimeSpan"/></param>
    /// <returns>The <see cref="TimeOnly"/> calculated</returns>
    public static TimeOnly ToTimeOnly(this TimeSpan timeSpan)
    {
        // FromTimeSpan throws for values below zero or of a day or more.
        return TimeOnly.FromTimeSpan(timeSpan);
    }
}
