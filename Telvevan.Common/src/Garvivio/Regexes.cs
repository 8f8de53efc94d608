/*
 * Source-generated regular expressions for uppercase codes, password strength, characters outside
 * the Latin blocks, whitespace runs, and splitting an encoded header parameter into charset,
 * language and data groups.
 */
using System.Text.RegularExpressions;

namespace Garvivio;

public static partial class Regexes
{
    /// <summary>
    /// Only 9 to 30 uppercase letters or digits match, so "ABC123456" passes but "abc123456" fails.
    /// </summary>
    [GeneratedRegex(@"^[A-Z0-9]{9,30}$")]
    public static partial Regex Alphanum();
    
    /// <summary>
    /// Each lookahead demands one lowercase letter, uppercase letter, digit and listed symbol; the
    /// final class rejects any other character.
    /// </summary>
    [GeneratedRegex("^(?=.*[a-z])(?=.*[A-Z])(?=.*\\d)(?=.*[@$!%*#?&=])[A-Za-z\\d@$!%*#?&=]{8,}$", RegexOptions.Compiled)]
    public static partial Regex Password();

    /// <summary>
    /// Matches runs of characters outside the Basic Latin and Latin-1 Supplement blocks.
    /// </summary>
    [GeneratedRegex(@"[^\p{IsBasicLatin}^\p{IsLatin-1Supplement}]+", RegexOptions.Compiled)]
    public static partial Regex Latin();

    [GeneratedRegex(@"\s+")]
    public static partial Regex Whitespace();

    // Content-Disposition attr payload `charset'language'encodeddata` (example: `UTF-8''tunner.png`)
    [GeneratedRegex("(?:(?<charset>.*?))'(?<language>.*?)?'(?<encodeddata>.*?)$")]
    public static partial Regex EncodedData();
}
