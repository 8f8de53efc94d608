using System.Text.RegularExpressions;

namespace Telvevan.Common.Web.UserAgent;

/// <summary>
/// General overview of known information about an HTTP user agent string.
/// </summary>
/// <remarks>
/// Minor and patch versions are reported as announced by the user agent.
/// <c>BrowserMajorVersion</c> may be null when the version is not present in
/// the string at all.
/// </remarks>
public sealed partial record UserAgentInfo
{
    /// <summary>
    /// macOS versions use underscores in user agent strings; MatchVersion turns "10_15_7" into
    /// "10.15.7".
    /// </summary>
    [GeneratedRegex(@"Mac OS X (\d+(?:[._]\d+)*)", RegexOptions.IgnoreCase)]
    private static partial Regex MacOSVersionRegex();

    /// <summary>
    /// Matches the version in "OS 17_4 like Mac OS X", which gives "17.4".
    /// </summary>
    [GeneratedRegex(@"OS (\d+(?:[._]\d+)*) like Mac OS X", RegexOptions.IgnoreCase)]
    private static partial Regex IOSVersionRegex();

    [GeneratedRegex(@"Android (\d+(?:\.\d+)*)", RegexOptions.IgnoreCase)]
    private static partial Regex AndroidVersionRegex();

    /// <summary>
    /// Original User Agent string, or <c>null</c> when the information was
    /// derived exclusively from client hints.
    /// </summary>
    public string? Raw { get; init; }

    public UserAgentKind Kind { get; init; }

    /// <summary>
    /// Example: Firefox, Safari, Chrome, IE, ...
    /// </summary>
    public string? BrowserName { get; init; }

    /// <summary>
    /// Full version as announced by the user agent (e.g. <c>149.0.0.0</c>).
    /// </summary>
    public string? BrowserVersion { get; init; }

    /// <summary>
    /// Major version only, or <c>null</c> when the version component is
    /// missing or blank.
    /// </summary>
    public string? BrowserMajorVersion { get; init; }

    /// <summary>
    /// Example: Windows, macOS, iOS, Android, ...
    /// </summary>
    public string? OSName { get; init; }

    public string? OSVersion { get; init; }

    /// <summary>
    /// Mobile device type, or <c>null</c> when no mobile device was detected.
    /// </summary>
    public string? DeviceType { get; init; }

    public UserAgentFormFactor FormFactor { get; init; }

    public bool IsMobile => FormFactor == UserAgentFormFactor.Mobile;

    public bool IsHandheld => FormFactor is UserAgentFormFactor.Mobile or UserAgentFormFactor.Tablet;

    public string? BrowserDisplayName => Join(BrowserName, BrowserVersion);

    public string? OSDisplayName => Join(OSName, OSVersion);

    public static UserAgentInfo? Parse(string? userAgent) =>
        Parse(userAgent, default);

    /// <summary>
    /// The user agent string is parsed first, then each client hint that is present overrides the
    /// browser, operating system or form factor taken from it.
    /// </summary>
    public static UserAgentInfo? Parse(string? userAgent, in UserAgentClientHints clientHints)
    {
        var hasUserAgent = !string.IsNullOrWhiteSpace(userAgent);

        // Returns null only when both the user agent string and the hints are missing.
        if (!hasUserAgent && clientHints.IsEmpty)
        {
            return null;
        }

        var kind = UserAgentKind.Unknown;
        string? name = null;
        string? version = null;
        string? osName = null;
        string? osVersion = null;
        var formFactor = UserAgentFormFactor.Unknown;

        string? deviceType = null;

        if (hasUserAgent)
        {
            var information =
                MyCSharp.HttpUserAgentParser
                    .HttpUserAgentInformation.Parse(userAgent!);

            kind = information.Type switch
            {
                MyCSharp.HttpUserAgentParser.HttpUserAgentType.Browser => UserAgentKind.Browser,
                MyCSharp.HttpUserAgentParser.HttpUserAgentType.Robot => UserAgentKind.Robot,
                _ => UserAgentKind.Unknown,
            };

            name = NullIfEmpty(information.Name);
            version = NullIfEmpty(information.Version);
            deviceType = NullIfEmpty(information.MobileDeviceType);

            ReadOperatingSystem(userAgent!, information.Platform?.Name, out osName, out osVersion);

            // Robots keep an Unknown form factor from the string, although a hint further down can
            // still set one.
            if (kind != UserAgentKind.Robot)
            {
                formFactor = ReadFormFactor(userAgent!, osName, deviceType);
            }
        }

        if (clientHints.TryGetBrowser(out var brandName, out var brandVersion))
        {
            name = brandName;
            // The hinted brand name always replaces the parsed one, and the parsed version is kept
            // only when the hint carries no version. A hinted brand also turns a detected robot
            // into a browser.
            version = brandVersion ?? version;
            kind = UserAgentKind.Browser;
        }

        if (clientHints.TryGetOperatingSystem(out var hintedName, out var hintedVersion))
        {
            // The version from the string is reused only when the hint names the same system. E.g.
            // a "macOS" hint with no version keeps "10.15.7", while a different system name gets
            // no version.
            var preferHostPlatformVersion = string.Equals(
                hintedName,
                osName,
                StringComparison.OrdinalIgnoreCase);

            osName = hintedName;
            osVersion = hintedVersion ?? (preferHostPlatformVersion ? osVersion : null);
        }

        // A form factors hint beats the mobile flag. "?0" never downgrades a form factor read from
        // the string.
        if (clientHints.TryGetFormFactor(out var hintedFormFactor))
        {
            formFactor = hintedFormFactor;
        }
        else if (clientHints.IsMobile())
        {
            formFactor = UserAgentFormFactor.Mobile;
        }

        return new UserAgentInfo
        {
            Raw = hasUserAgent ? userAgent : null,
            Kind = kind,
            BrowserName = name,
            BrowserVersion = version,
            BrowserMajorVersion = GetMajorVersion(version),
            OSName = osName,
            OSVersion = osVersion,
            DeviceType = deviceType,
            FormFactor = formFactor,
        };
    }

    /// <summary>
    /// Reads the operating system name and version. The Windows version is
    /// taken from the parser's platform name; for macOS, iOS and Android the
    /// version is matched in the user agent string itself.
    /// </summary>
    private static void ReadOperatingSystem(
        string userAgent,
        string? platformName,
        out string? name,
        out string? version)
    {
        name = null;
        version = null;

        if (string.IsNullOrEmpty(platformName))
        {
            return;
        }

        // E.g. a platform name of "Windows 10" gives version "10", and plain "Windows" gives none.
        if (platformName!.StartsWith("Windows", StringComparison.OrdinalIgnoreCase))
        {
            name = "Windows";
            version = platformName.Length > "Windows ".Length
                      && !platformName.StartsWith("Unknown", StringComparison.OrdinalIgnoreCase)
                ? platformName["Windows ".Length..]
                : null;

            return;
        }

        switch (platformName)
        {
            case "Mac OS X":
            case "Power PC Mac":
            case "Macintosh":
                name = "macOS";
                version = MatchVersion(MacOSVersionRegex(), userAgent);
                break;

            case "iOS":
                name = "iOS";
                version = MatchVersion(IOSVersionRegex(), userAgent);
                break;

            case "Android":
                name = "Android";
                version = MatchVersion(AndroidVersionRegex(), userAgent);
                break;

            // Other platform names pass through unchanged, with no version.
            default:
                name = platformName;
                break;
        }
    }

    /// <summary>
    /// Tablet tokens are checked first. Android without the <c>Mobile</c>
    /// token is a tablet. Explicit handheld tokens follow, then a detected
    /// mobile device type; any other known operating system is a desktop.
    /// </summary>
    private static UserAgentFormFactor ReadFormFactor(
        string userAgent,
        string? osName,
        string? deviceType)
    {
        var value = userAgent.AsSpan();

        // Tablet tokens come first, so a Kindle or Silk string that also says "Mobile" stays a
        // tablet. Android without "mobile" is then a tablet.
        if (Contains(value, "ipad")
            || Contains(value, "tablet")
            || Contains(value, "kindle")
            || Contains(value, "silk/")
            || Contains(value, "playbook"))
        {
            return UserAgentFormFactor.Tablet;
        }

        if (string.Equals(osName, "Android", StringComparison.OrdinalIgnoreCase))
        {
            return Contains(value, "mobile")
                ? UserAgentFormFactor.Mobile
                : UserAgentFormFactor.Tablet;
        }

        if (Contains(value, "iphone")
            || Contains(value, "ipod")
            || Contains(value, "windows phone")
            || Contains(value, "mobile"))
        {
            return UserAgentFormFactor.Mobile;
        }

        if (deviceType is not null)
        {
            return UserAgentFormFactor.Mobile;
        }

        // Unknown only when no operating system was recognised at all.
        return osName is not null ? UserAgentFormFactor.Desktop : UserAgentFormFactor.Unknown;
    }

    private static bool Contains(ReadOnlySpan<char> value, ReadOnlySpan<char> token) =>
        value.Contains(token, StringComparison.OrdinalIgnoreCase);

    private static string? MatchVersion(Regex regex, string userAgent)
    {
        var match = regex.Match(userAgent);

        return match.Success ? match.Groups[1].Value.Replace('_', '.') : null;
    }

    private static string? GetMajorVersion(string? version)
    {
        if (string.IsNullOrEmpty(version))
        {
            return null;
        }

        var length = 0;

        while (length < version.Length && char.IsAsciiDigit(version[length]))
        {
            length++;
        }

        return length > 0 ? version[..length] : null;
    }

    private static string? Join(string? name, string? version)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        return string.IsNullOrEmpty(version) ? name : $"{name} {version}";
    }

    private static string? NullIfEmpty(string? value) =>
        string.IsNullOrWhiteSpace(value) ? null : value;

    public override string ToString()
    {
        var browser = BrowserDisplayName;
        var os = OSDisplayName;

        if (browser is null && os is null)
        {
            return "Unknown";
        }

        if (os is null)
        {
            return browser!;
        }

        if (browser is null)
        {
            return os;
        }

        return $"{browser} ({os})";
    }
}
