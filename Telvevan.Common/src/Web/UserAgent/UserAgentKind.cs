namespace Telvevan.Common.Web.UserAgent;

/// <summary>
/// Coarse classification of a user agent string, if it can be determined.
/// </summary>
public enum UserAgentKind
{
	/// <summary>
	/// First member, so default and uninitialized values read as Unknown.
	/// </summary>
	Unknown,
	Browser,
	Robot
}
