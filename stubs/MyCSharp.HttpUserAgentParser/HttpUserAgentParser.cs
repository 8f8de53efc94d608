// Stands in for the package MyCSharp.HttpUserAgentParser (not served here): the parser behind
// HttpUserAgentInformation.Parse. It matches known robots first, then browsers with their version, the platform
// and the mobile device, each by its product token in the user-agent string (first match in table order wins).
namespace MyCSharp.HttpUserAgentParser;

public static class HttpUserAgentParser
{
    // Robot tokens; the generic words at the end catch the crawlers not named before.
    private static readonly (string Token, string Name)[] _robots =
    [
        ("Googlebot", "Googlebot"), ("bingbot", "Bingbot"), ("Slurp", "Yahoo! Slurp"), ("DuckDuckBot", "DuckDuckBot"),
        ("Baiduspider", "Baiduspider"), ("YandexBot", "YandexBot"), ("facebookexternalhit", "Facebook"),
        ("Twitterbot", "Twitterbot"), ("LinkedInBot", "LinkedInBot"), ("Applebot", "Applebot"),
        ("AhrefsBot", "AhrefsBot"), ("SemrushBot", "SemrushBot"), ("curl/", "curl"), ("Wget/", "Wget"),
        ("python-requests", "Python Requests"), ("bot", "Generic Bot"), ("crawler", "Generic Crawler"),
        ("spider", "Generic Spider"),
    ];

    // Browser tokens, most specific first: Edge, Opera and the other Chromium browsers also send "Chrome/" and
    // "Safari/", and Chrome sends "Safari/". Safari's own version is in "Version/".
    private static readonly (string Token, string Name, string VersionToken)[] _browsers =
    [
        ("Edg/", "Edge", "Edg/"), ("EdgA/", "Edge", "EdgA/"), ("EdgiOS/", "Edge", "EdgiOS/"), ("Edge/", "Edge", "Edge/"),
        ("OPR/", "Opera", "OPR/"), ("Opera", "Opera", "Version/"), ("SamsungBrowser/", "Samsung Browser", "SamsungBrowser/"),
        ("YaBrowser/", "Yandex Browser", "YaBrowser/"), ("Vivaldi/", "Vivaldi", "Vivaldi/"),
        ("FxiOS/", "Firefox", "FxiOS/"), ("Firefox/", "Firefox", "Firefox/"), ("CriOS/", "Chrome", "CriOS/"),
        ("Chrome/", "Chrome", "Chrome/"), ("Safari/", "Safari", "Version/"), ("MSIE ", "Internet Explorer", "MSIE "),
        ("Trident/", "Internet Explorer", "rv:"),
    ];

    // Platform tokens: Windows Phone before Android (it may name both), iOS before Mac OS X ("like Mac OS X"),
    // Android and ChromeOS before Linux.
    private static readonly (string Token, string Name)[] _platforms =
    [
        ("Windows Phone", "Windows Phone"), ("Windows NT 10.0", "Windows 10"), ("Windows NT 6.3", "Windows 8.1"),
        ("Windows NT 6.2", "Windows 8"), ("Windows NT 6.1", "Windows 7"), ("Windows NT 6.0", "Windows Vista"),
        ("Windows NT 5.2", "Windows 2003"), ("Windows NT 5.1", "Windows XP"), ("Windows", "Unknown Windows OS"),
        ("iPhone", "iOS"), ("iPad", "iOS"), ("iPod", "iOS"), ("Android", "Android"), ("CrOS", "ChromeOS"),
        ("PPC Mac", "Power PC Mac"), ("Mac OS X", "Mac OS X"), ("Macintosh", "Macintosh"), ("Ubuntu", "Ubuntu"),
        ("FreeBSD", "FreeBSD"), ("Linux", "Linux"),
    ];

    private static readonly (string Token, string Name)[] _mobileDevices =
    [
        ("iPhone", "Apple iPhone"), ("iPad", "Apple iPad"), ("iPod", "Apple iPod"), ("Windows Phone", "Windows Phone"),
        ("Kindle", "Amazon Kindle"), ("Silk/", "Amazon Kindle"), ("BlackBerry", "BlackBerry"), ("Opera Mini", "Opera Mini"),
        ("Android", "Android"), ("Mobile", "Generic Mobile"),
    ];

    public static HttpUserAgentInformation Parse(string userAgent)
    {
        var platform = Find(userAgent, _platforms) is { } platformName
            ? new HttpUserAgentPlatformInformation(platformName)
            : (HttpUserAgentPlatformInformation?)null;

        if (Find(userAgent, _robots) is { } robotName)
            return new HttpUserAgentInformation(userAgent, HttpUserAgentType.Robot, platform, robotName, null, null);

        foreach (var (token, name, versionToken) in _browsers)
        {
            if (userAgent.Contains(token, StringComparison.OrdinalIgnoreCase))
            {
                return new HttpUserAgentInformation(userAgent, HttpUserAgentType.Browser, platform, name,
                    ReadVersion(userAgent, versionToken), Find(userAgent, _mobileDevices));
            }
        }

        return new HttpUserAgentInformation(userAgent, HttpUserAgentType.Unknown, platform, null, null, null);
    }

    private static string? Find(string userAgent, (string Token, string Name)[] table)
    {
        foreach (var (token, name) in table)
        {
            if (userAgent.Contains(token, StringComparison.OrdinalIgnoreCase))
                return name;
        }
        return null;
    }

    /// <summary>The digits and dots right after <paramref name="token"/>, e.g. "124.0.6367.91" after "Chrome/".</summary>
    private static string? ReadVersion(string userAgent, string token)
    {
        var start = userAgent.IndexOf(token, StringComparison.OrdinalIgnoreCase);
        if (start < 0)
            return null;
        start += token.Length;
        var end = start;
        while (end < userAgent.Length && (char.IsAsciiDigit(userAgent[end]) || userAgent[end] == '.'))
            end++;
        return end > start ? userAgent[start..end].TrimEnd('.') : null;
    }
}
