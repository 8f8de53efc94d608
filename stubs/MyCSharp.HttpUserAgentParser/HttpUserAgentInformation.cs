// Stands in for the package MyCSharp.HttpUserAgentParser (not served here): the parse result that Telvevan.Common's
// UserAgentInfo reads (type, name, version, platform, mobile device type).
namespace MyCSharp.HttpUserAgentParser;

public enum HttpUserAgentType
{
    Unknown,
    Browser,
    Robot,
}

public readonly record struct HttpUserAgentPlatformInformation(string Name);

public readonly record struct HttpUserAgentInformation(
    string UserAgent,
    HttpUserAgentType Type,
    HttpUserAgentPlatformInformation? Platform,
    string? Name,
    string? Version,
    string? MobileDeviceType)
{
    public static HttpUserAgentInformation Parse(string userAgent) => HttpUserAgentParser.Parse(userAgent);
}
