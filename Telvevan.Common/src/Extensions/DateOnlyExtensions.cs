#region

using System;
using System.Runtime.CompilerServices;

#endregion

namespace Telvevan.Common.Extensions;

public static class DateOnlyExtensions
{
	/// <summary>
	/// To utc date time.
	/// </summary>
	/// <param name="date">The date.</param>
	/// <param name="time">The time. If null set to 'MinValue'"/></param>
	/// <returns>UTC DateTime object</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static DateTime ToUtcDateTime(this DateOnly date, TimeOnly? time = null) => date.ToDateTime(time ?? TimeOnly.MinValue, DateTimeKind.Utc);
	
	/// <summary>
	/// Get first day of week
	/// </summary>
	/// <param name="date"></param>
	/// <param name="startOfWeek">Default 'Monday'</param>
	/// <returns></returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static DateOnly StartDateOfWeek(this DateOnly date, DayOfWeek startOfWeek = DayOfWeek.Monday)
	{
		// Adding 7 before the modulo keeps the difference in 0..6. Example: Sunday (0) with a
		// Monday (1) start gives (7+0-1)%7 = 6 days back.
		var diff = (7 + (int)date.DayOfWeek - (int)startOfWeek) % 7;
		// When the date already falls on the start day, the difference is 0 and the same date is
		// returned.
		return date.AddDays(-1 * diff);
	}
}
