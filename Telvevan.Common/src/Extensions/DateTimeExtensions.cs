#region

using System;
using System.Globalization;
using System.Runtime.CompilerServices;

#endregion

namespace Telvevan.Common.Extensions;

public static class DateTimeExtensions
{
	/// <summary>
	/// Drops the time of day; the Kind of the input is not kept.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static DateOnly ToDateOnly(this DateTime dateTime) => DateOnly.FromDateTime(dateTime);

	/// <summary>
	/// Get first day of week
	/// </summary>
	/// <param name="dateTime"></param>
	/// <param name="startOfWeek">Default 'Monday'</param>
	/// <returns></returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static DateTime StartDateOfWeek(this DateTime dateTime, DayOfWeek startOfWeek = DayOfWeek.Monday)
	{
		// Works on the date part only, so the result is always at midnight of the week's first
		// day.
		var date = DateOnly.FromDateTime(dateTime).StartDateOfWeek(startOfWeek);
		// Keeps the input's Kind, so a UTC value gives a UTC midnight.
		return date.ToDateTime(TimeOnly.MinValue, dateTime.Kind);
	}

	/// <summary>
	/// To ISO 8601 string (no fractional seconds)
	/// </summary>
	/// <param name="dateTime"></param>
	/// <returns></returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static string ToStringISO8601(this DateTime dateTime) => dateTime.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ssK", CultureInfo.InvariantCulture);
}
