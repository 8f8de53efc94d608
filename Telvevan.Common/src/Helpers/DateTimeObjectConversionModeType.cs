namespace Telvevan.Common.Helpers {

	/// <summary>
	/// AsUnixSeconds counts seconds since the Unix epoch. AsString is 0 and therefore the default.
	/// </summary>
	public enum DateTimeObjectConversionModeType {
		AsString = 0,
		AsUnixSeconds = 1,
		/// <summary>ISO 8601 with a space instead of the "T" between date and time, e.g. "2024-05-01 10:00:00Z".</summary>
		DateTospaceT = 2
	}

} //namespace Telvevan.Common.Helpers
