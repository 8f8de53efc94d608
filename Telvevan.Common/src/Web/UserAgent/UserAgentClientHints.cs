/*
 * Holds the raw Sec-CH-UA family of request header values and turns them, on demand, into browser,
 * operating system and form-factor answers. Read copies the six headers from a header dictionary
 * only when Sec-CH-UA is non-empty; otherwise it returns the default value, whose fields are all
 * null, so IsEmpty is true. The internal Try methods re-parse the stored strings on every call and
 * cache nothing. List values are split with FindEntryEnd, which skips commas inside quotes, and
 * Unquote removes one pair of surrounding quotes.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Primitives;

namespace Telvevan.Common.Web.UserAgent;

/// <summary>
/// Structured User-Agent Client Hints reported by the browser.
/// </summary>
public readonly struct UserAgentClientHints
{
    public const string SEC_CH_UA = "Sec-CH-UA";
    public const string SEC_CH_UA_FULL_VERSION_LIST = "Sec-CH-UA-Full-Version-List";
    public const string SEC_CH_UA_PLATFORM = "Sec-CH-UA-Platform";
    public const string SEC_CH_UA_PLATFORM_VERSION = "Sec-CH-UA-Platform-Version";
    public const string SEC_CH_UA_MOBILE = "Sec-CH-UA-Mobile";
    public const string SEC_CH_UA_FORM_FACTORS = "Sec-CH-UA-Form-Factors";
    public const string ACCEPT_CH_HEADER = "Accept-CH";
    public const string CRITICAL_CH_HEADER = "Critical-CH";
    /// <summary>
    /// Joins the six hint header names with ", " in the order they are declared above.
    /// </summary>
    public const string RECOMMENDED_ACCEPT_CH =
        $"{SEC_CH_UA}, {SEC_CH_UA_FULL_VERSION_LIST}, {SEC_CH_UA_PLATFORM}, {SEC_CH_UA_PLATFORM_VERSION}, {SEC_CH_UA_MOBILE}, {SEC_CH_UA_FORM_FACTORS}";

    public string? Brands { get; }

    public string? FullVersionList { get; }

    public string? Platform { get; }

    public string? PlatformVersion { get; }

    public string? Mobile { get; }

    public string? FormFactors { get; }

    /// <summary>
    /// True when every field is null, empty or whitespace, which includes
    /// default(UserAgentClientHints) and whatever Read returns when Sec-CH-UA is absent.
    /// </summary>
    public bool IsEmpty =>
        string.IsNullOrWhiteSpace(Brands)
        && string.IsNullOrWhiteSpace(FullVersionList)
        && string.IsNullOrWhiteSpace(Platform)
        && string.IsNullOrWhiteSpace(PlatformVersion)
        && string.IsNullOrWhiteSpace(Mobile)
        && string.IsNullOrWhiteSpace(FormFactors);

    public UserAgentClientHints(
        string? brands = null,
        string? fullVersionList = null,
        string? platform = null,
        string? platformVersion = null,
        string? mobile = null,
        string? formFactors = null)
    {
        Brands = brands;
        FullVersionList = fullVersionList;
        Platform = platform;
        PlatformVersion = platformVersion;
        Mobile = mobile;
        FormFactors = formFactors;
    }

    /// <summary>
    /// Reads client hint headers from a header dictionary. Empty if the main
    /// <c>Sec-CH-UA</c> header is missing.
    /// </summary>
    public static UserAgentClientHints Read(IDictionary<string, StringValues> headers)
    {
        ArgumentNullException.ThrowIfNull(headers);

        var brands = GetHeaderValue(headers, SEC_CH_UA);

        // Without the main brand header, every other hint header is ignored even when it is
        // present.
        if (string.IsNullOrEmpty(brands))
        {
            return default;
        }

        return new UserAgentClientHints(
            brands,
            GetHeaderValue(headers, SEC_CH_UA_FULL_VERSION_LIST),
            GetHeaderValue(headers, SEC_CH_UA_PLATFORM),
            GetHeaderValue(headers, SEC_CH_UA_PLATFORM_VERSION),
            GetHeaderValue(headers, SEC_CH_UA_MOBILE),
            GetHeaderValue(headers, SEC_CH_UA_FORM_FACTORS));
    }

    /// <summary>
    /// Browser brand and version, preferring the full version list over
    /// <see cref="Brands"/>. Returns <see langword="false"/> when no
    /// non-GREASE brand is announced.
    /// </summary>
    internal bool TryGetBrowser([NotNullWhen(true)] out string? name, out string? version)
    {
        // Brands is consulted only when FullVersionList is blank or yields no brand that is
        // non-GREASE and has parameters.
        if (TryParseBrandList(FullVersionList, out name, out version))
        {
            return true;
        }

        return TryParseBrandList(Brands, out name, out version);
    }

    /// <summary>
    /// Operating system name and version, mapping Windows platform versions
    /// to their marketing names (<c>10</c> and <c>11</c>).
    /// </summary>
    internal bool TryGetOperatingSystem([NotNullWhen(true)] out string? name, out string? version)
    {
        name = null;
        version = null;

        if (string.IsNullOrWhiteSpace(Platform))
        {
            return false;
        }

        var platform = Unquote(Platform.Trim()).ToString();

        // A platform of "Unknown" in any case, or a bare pair of quotes, counts as no answer.
        if (platform.Length == 0 || platform.Equals("Unknown", StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        var platformVersion = string.IsNullOrWhiteSpace(PlatformVersion)
            ? null
            : Unquote(PlatformVersion.Trim()).ToString();

        if (platform.Equals("Windows", StringComparison.OrdinalIgnoreCase))
        {
            name = "Windows";
            // Windows versions go through MapWindowsVersion alone, not through TrimTrailingZeroes.
            version = MapWindowsVersion(platformVersion);

            return true;
        }

        // Only the exact-case names "Chrome OS" and "Chromium OS" are renamed; for example,
        // "macOS" with version "14.0.0" yields "macOS" and "14".
        name = platform is "Chrome OS" or "Chromium OS" ? "ChromeOS" : platform;
        version = TrimTrailingZeroes(platformVersion);

        return true;
    }

    /// <summary>
    /// Only "?1" after trimming counts as mobile; null, "?0" or any other text is false.
    /// </summary>
    internal bool IsMobile() =>
        Mobile is not null && Mobile.Trim().AsSpan().SequenceEqual("?1");

    internal bool TryGetFormFactor(out UserAgentFormFactor formFactor)
    {
        formFactor = default;

        if (string.IsNullOrWhiteSpace(FormFactors))
        {
            return false;
        }

        var value = FormFactors.AsSpan();

        while (!value.IsEmpty)
        {
            // Tablet returns at once, Mobile overrides Desktop, and Desktop is set only while
            // formFactor is still default, so "Desktop", "Mobile" and "Mobile", "Desktop" both end
            // as Mobile.
            var end = FindEntryEnd(value);
            var item = Unquote(value[..end].Trim());
            // With no comma left, value becomes empty and the loop ends; otherwise the comma
            // itself is skipped.
            value = end < value.Length ? value[(end + 1)..] : [];

            if (item.Equals("Tablet", StringComparison.OrdinalIgnoreCase))
            {
                formFactor = UserAgentFormFactor.Tablet;

                return true;
            }

            if (item.Equals("Mobile", StringComparison.OrdinalIgnoreCase))
            {
                formFactor = UserAgentFormFactor.Mobile;
            }
            else if (item.Equals("Desktop", StringComparison.OrdinalIgnoreCase)
                     && formFactor == default)
            {
                formFactor = UserAgentFormFactor.Desktop;
            }
        }

        // False when no entry matched Tablet, Mobile or Desktop, leaving formFactor at default.
        return formFactor != default;
    }

    internal static string? GetHeaderValue(
        IDictionary<string, StringValues> headers,
        string headerName) =>
        headers.TryGetValue(headerName, out var values) ? values.ToString() : null;

    private static string? MapWindowsVersion(string? platformVersion)
    {
        if (string.IsNullOrWhiteSpace(platformVersion))
        {
            return null;
        }

        // Parses only the part before the first dot: "15.0.0" gives 15, and 15 is at least 13, so
        // the result is "11"; "10.0.0" gives "10"; "0.3.0" or text that is not a number gives
        // null.
        var major = platformVersion.IndexOf('.');
        var segment = major < 0 ? platformVersion.AsSpan() : platformVersion.AsSpan(0, major);

        if (!int.TryParse(segment, out var value))
        {
            return null;
        }

        return value <= 0 ? null : value < 13 ? "10" : "11";
    }

    private static string? TrimTrailingZeroes(string? version)
    {
        if (string.IsNullOrWhiteSpace(version))
        {
            return null;
        }

        var value = version.Trim().AsSpan();

        // Strips ".0" pairs from the end: "14.0.0" becomes "14", "10.15.7" stays as it is, and
        // "0.0.0" reduces to "0", which is returned as null.
        while (value.EndsWith(".0"))
        {
            value = value[..^2];
        }

        return value.IsEmpty || value.SequenceEqual("0") ? null : value.ToString();
    }

    /// <summary>
    /// Parses an RFC 8941 list of <c>"Brand";v="version"</c> items, skipping
    /// GREASE brands. A named brand is preferred over the project-wide
    /// <c>Chromium</c> brand announced alongside it.
    /// </summary>
    private static bool TryParseBrandList(
        string? headerValue,
        [NotNullWhen(true)] out string? name,
        out string? version)
    {
        name = null;
        version = null;

        if (string.IsNullOrWhiteSpace(headerValue))
        {
            return false;
        }

        // A Chromium entry is only remembered, because the first other non-GREASE brand returns at
        // once and wins; Chromium is used only when no such brand follows.
        string? chromiumName = null;
        string? chromiumVersion = null;

        var value = headerValue.AsSpan();

        while (!value.IsEmpty)
        {
            var end = FindEntryEnd(value);
            var entry = value[..end];
            value = end < value.Length ? value[(end + 1)..] : [];

            var separator = entry.IndexOf(';');

            // Entries without a ';' parameter section are skipped, even if the brand name itself
            // is valid.
            if (separator < 0)
            {
                continue;
            }

            var brand = Unquote(entry[..separator].Trim());

            if (brand.IsEmpty || IsGreaseBrand(brand))
            {
                continue;
            }

            var parameters = entry[(separator + 1)..];
            // The version is whatever follows the first '=', whatever the key name is; for
            // example, "Google Chrome";v="124" yields brand Google Chrome and version 124.
            var assignment = parameters.IndexOf('=');
            var entryVersion = assignment < 0
                ? []
                : Unquote(parameters[(assignment + 1)..].Trim());

            // A later Chromium entry overwrites an earlier one.
            if (brand.Equals("Chromium", StringComparison.OrdinalIgnoreCase))
            {
                chromiumName = brand.ToString();
                chromiumVersion = entryVersion.IsEmpty ? null : entryVersion.ToString();

                continue;
            }

            name = brand.ToString();
            version = entryVersion.IsEmpty ? null : entryVersion.ToString();

            return true;
        }

        if (chromiumName is not null)
        {
            name = chromiumName;
            version = chromiumVersion;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reports the index where the current list entry ends, ignoring
    /// commas that appear inside quoted brand names.
    /// </summary>
    private static int FindEntryEnd(ReadOnlySpan<char> value)
    {
        // Each double quote flips the in-string state, so a comma ends an entry only while it is
        // outside quotes.
        var inString = false;

        for (var index = 0; index < value.Length; index++)
        {
            var character = value[index];

            if (character == '"')
            {
                inString = !inString;
            }
            else if (character == ',' && !inString)
            {
                return index;
            }
        }

        // No separating comma means the rest of the span is the final entry.
        return value.Length;
    }

    /// <summary>
    /// Any brand that contains both "Not" and "Brand", in any case and in any order, is treated as
    /// GREASE and skipped.
    /// </summary>
    private static bool IsGreaseBrand(ReadOnlySpan<char> brand) =>
        brand.Contains("Not", StringComparison.OrdinalIgnoreCase)
        && brand.Contains("Brand", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Removes exactly one pair of quotes and only when both ends are quotes; a lone '"' or an
    /// unbalanced value is returned unchanged.
    /// </summary>
    private static ReadOnlySpan<char> Unquote(ReadOnlySpan<char> value) =>
        value.Length >= 2 && value[0] == '"' && value[^1] == '"' ? value[1..^1] : value;
}
