namespace Telvevan.Common.Helpers {

	/// <summary>
	/// AsUnixSeconds counts seconds since the Unix epoch. AsString is 0 and therefore the default.
	/// </summary>
	public enum DateTimeObjectConversionModeType {
		AsString = 0,
		AsUnixSeconds = 1
	}

} //namespace Telvevan.Common.Helpers
