#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

using TimeZoneConverter;

using TimeZoneNames;

#endregion

namespace Telvevan.Common.Helpers;

/// <summary>
/// Builds time zone lists from the Windows IDs known to TZConvert, so the same IDs work whether the
/// host uses Windows or IANA zone data.
/// </summary>
public static class TimeZoneInfoHelper
{
	/// <summary>
	///   The available time zones in the Windows system.
	///   <para>Elements of the collection are sorted by Base UTC Offset (Ascending) order.</para>
	/// </summary>
	/// <returns> A list of time zone data</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static List<TimeZoneData> GetTimeZonesData()
	{
		var result = TZConvert.KnownWindowsTimeZoneIds.Select(windowsTimeZoneId =>
		                                                      {
			                                                      // Some known Windows IDs may have no matching zone
			                                                      // on the host; those entries become null here and
			                                                      // are dropped before sorting.
			                                                      if (!TZConvert.TryGetTimeZoneInfo(windowsTimeZoneId, out var timeZoneInfo))
				                                                      return null;

			                                                      // The Windows ID is kept next to the resolved info
			                                                      // because that is the key the display name store
			                                                      // expects.
			                                                      return new TimeZoneData
			                                                             {
				                                                             Id = windowsTimeZoneId,
				                                                             Info = timeZoneInfo
			                                                             };
		                                                      }).Where(timeZoneData => timeZoneData is not null).OrderBy(timeZoneData => timeZoneData.Info.BaseUtcOffset);
		// Zones with equal base offsets keep their relative order from the known ID list, since
		// OrderBy is a stable sort.
		return result.ToList();
	}

	/// <summary>
	///   Gets the time zone info based on the Windows ID
	/// </summary>
	/// <param name="id">Windows ID of time zone</param>
	/// <returns></returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static TimeZoneInfo GetTimeZoneInfoById(string id) => TZConvert.GetTimeZoneInfo(id);

	/// <summary>
	///   Converts a time on the globally coordinated time to a specified time zone time
	/// </summary>
	/// <param name="dateTime"> The UTC date time to be converted</param>
	/// <param name="timeZoneInfo">Time zone info</param>
	/// <returns></returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static DateTime ConvertTimeFromUtc(DateTime dateTime, TimeZoneInfo timeZoneInfo) => TimeZoneInfo.ConvertTimeFromUtc(dateTime, timeZoneInfo);

	/// <summary>
	///   The display name of the Windows time zone IDs for each of the supported localization cultures
	/// </summary>
	/// <returns></returns>
	public static ReadOnlyDictionary<string, ReadOnlyDictionary<string, string>> GetTimeZoneDisplayNameStore()
	{
		// Keyed by parent culture, so two supported languages with the same parent culture
		// overwrite each other and the last one wins.
		var result = new Dictionary<string, ReadOnlyDictionary<string, string>>(LanguageHelper.SUPPORTED_LANGUAGES.Count);

		foreach (var info in LanguageHelper.SUPPORTED_LANGUAGES)
		{
			// The full zone list is rebuilt once per supported language; each inner dictionary
			// maps a Windows ID to that culture's display name.
			result[info.ParentCulture] = new ReadOnlyDictionary<string, string>(GetTimeZonesData().Select(timeZoneData => timeZoneData.Id).ToDictionary(timeZoneId => timeZoneId,
			                                                                                                                                          timeZoneId => TZNames.GetDisplayNameForTimeZone(timeZoneId, info.Culture)));
		}

		// Both levels are wrapped read-only, so callers can look names up but cannot change the
		// shared result.
		return new ReadOnlyDictionary<string, ReadOnlyDictionary<string, string>>(result);
	}

	#region Nested type: TimeZoneData

	/// <summary>
	/// Pairs the Windows ID with its resolved zone; both are required, so every instance carries a
	/// resolved zone.
	/// </summary>
	public class TimeZoneData
	{
		/// <summary>
		///   Windows ID of time zone
		/// </summary>
		public required string Id { get; init; }

		/// <summary>
		///   Time zone info
		/// </summary>
		public required TimeZoneInfo Info { get; init; }
	}

	#endregion
}
