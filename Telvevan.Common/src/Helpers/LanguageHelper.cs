using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Telvevan.Common.Enums;

namespace Telvevan.Common.Helpers;

/// <summary>
/// A supported language
/// </summary>
public sealed class SupportedLanguage
{
    /// <summary>
    /// Language type
    /// </summary>
    public required LanguageType Type { get; init; }

    /// <summary>
    /// Language culture (e.g. "it-IT" for Italian, "en-US" for English etc)
    /// </summary>
    public required string Culture { get; init; }

    /// <summary>
    /// Language parent culture (e.g. "it" for Italian, "en" for English etc)
    /// </summary>
    public required string ParentCulture { get; init; }
}

/// <summary>
/// Language helper
/// </summary>
public static class LanguageHelper
{
    /// <summary>
    /// List of supported languages
    /// </summary>
    public static readonly ReadOnlyCollection<SupportedLanguage> SUPPORTED_LANGUAGES = new List<SupportedLanguage>()
    {
        new SupportedLanguage() { Type = LanguageType.English, Culture = "en-US", ParentCulture = "en" },
        new SupportedLanguage() { Type = LanguageType.Italian, Culture = "it-IT", ParentCulture = "it" },
        new SupportedLanguage() { Type = LanguageType.Spanish, Culture = "es-ES", ParentCulture = "es" },
        new SupportedLanguage() { Type = LanguageType.French, Culture = "fr-FR", ParentCulture = "fr" },
        new SupportedLanguage() { Type = LanguageType.German, Culture = "de-DE", ParentCulture = "de" },
        new SupportedLanguage() { Type = LanguageType.Russian, Culture = "ru-RU", ParentCulture = "ru" }
    }.AsReadOnly();

    /// <summary>
    /// List of supported language for entry projects
    /// </summary>
    public static readonly ReadOnlyCollection<SupportedLanguage> ENTRY_PROJECTS_SUPPORTED_LANGUAGES =
        new List<SupportedLanguage>(SUPPORTED_LANGUAGES.Where(supportedLanguage => supportedLanguage.Type
                                                                                is LanguageType.English
                                                                                or LanguageType.Italian)).AsReadOnly();

    /// <summary>
    /// Get the entry project language
    /// </summary>
    /// <param name="languageType">Language type</param>
    /// <returns>Entry project language</returns>
    public static LanguageType GetEntryProjectLanguage(LanguageType? languageType)
    {
        // A null language or one outside the entry-project list falls back to English.
        if (languageType == null || !ENTRY_PROJECTS_SUPPORTED_LANGUAGES.Any(supportedLanguage => supportedLanguage.Type == languageType.Value))
            return LanguageType.English;

        return languageType.Value;
    }

    /// <summary>
    /// Convert a two-letter ISO code to language type
    /// </summary>
    /// <param name="shortLanguage">Two-letter ISO code</param>
    /// <param name="defaultLanguage">Default language (optional)</param>
    /// <returns>Language type</returns>
    [return: NotNullIfNotNull(nameof(defaultLanguage))]
    public static LanguageType? ConvertToLanguageType(string? shortLanguage, LanguageType? defaultLanguage = LanguageType.English)
    {
        // Matching ignores case, so "IT" maps to Italian; null or unknown codes return the
        // default, which may itself be null.
        return shortLanguage?.ToLowerInvariant() switch
        {
            "it" => LanguageType.Italian,
            "en" => LanguageType.English,
            "es" => LanguageType.Spanish,
            "fr" => LanguageType.French,
            "de" => LanguageType.German,
            "ru" => LanguageType.Russian,
            _ => defaultLanguage
        };
    }

    /// <summary>
    /// Convert a language identifier to language type
    /// </summary>
    /// <param name="cultureInfo">Culture info</param>
    /// <param name="defaultLanguage">Default language (optional)</param>
    /// <returns>Language type</returns>
    [return: NotNullIfNotNull(nameof(defaultLanguage))]
    public static LanguageType? ConvertToLanguageType(this CultureInfo cultureInfo, LanguageType? defaultLanguage = LanguageType.English)
    {
        // Only the neutral language is compared, so any region of a supported language matches,
        // e.g. "en-GB" maps to English.
        return cultureInfo.TwoLetterISOLanguageName switch
        {
            "it" => LanguageType.Italian,
            "en" => LanguageType.English,
            "es" => LanguageType.Spanish,
            "fr" => LanguageType.French,
            "de" => LanguageType.German,
            "ru" => LanguageType.Russian,
            _ => defaultLanguage
        };
    }

    /// <summary>
    /// Convert a language to culture string
    /// </summary>
    /// <param name="languageType">Language</param>
    /// <returns>Culture string</returns>
    public static string ConvertToCulture(LanguageType languageType)
    {
        // Must stay in step with SUPPORTED_LANGUAGES and ConvertToCultureInfo; an unlisted enum
        // value throws instead of falling back.
        return languageType switch
        {
            LanguageType.Italian => "it-IT",
            LanguageType.English => "en-US",
            LanguageType.Spanish => "es-ES",
            LanguageType.French => "fr-FR",
            LanguageType.German => "de-DE",
            LanguageType.Russian => "ru-RU",
            _ => throw new InvalidOperationException($"Language type '{languageType}' not supported"),
        };
    }

    /// <summary>
    /// Convert a language to culture info
    /// </summary>
    /// <param name="languageType">Language</param>
    /// <returns>Culture info</returns>
    public static CultureInfo ConvertToCultureInfo(LanguageType languageType)
    {
        // CreateSpecificCulture builds a new CultureInfo on every call.
        return languageType switch
        {
            LanguageType.Italian => CultureInfo.CreateSpecificCulture("it-IT"),
            LanguageType.English => CultureInfo.CreateSpecificCulture("en-US"),
            LanguageType.Spanish => CultureInfo.CreateSpecificCulture("es-ES"),
            LanguageType.French => CultureInfo.CreateSpecificCulture("fr-FR"),
            LanguageType.German => CultureInfo.CreateSpecificCulture("de-DE"),
            LanguageType.Russian => CultureInfo.CreateSpecificCulture("ru-RU"),
            _ => throw new InvalidOperationException($"Language type '{languageType}' not supported"),
        };
    }

    /// <summary>
    /// Gets the ISO two-letter Language name by its type
    /// </summary>
    /// <param name="languageType">Language type</param>
    /// <returns>ISO two-letter name</returns>
    public static string GetISOCode(LanguageType languageType)
    {
        return languageType switch
        {
            LanguageType.Italian => "it",
            LanguageType.English => "en",
            LanguageType.Spanish => "es",
            LanguageType.French => "fr",
            LanguageType.German => "de",
            LanguageType.Russian => "ru",
            _ => throw new InvalidOperationException($"Language type '{languageType}' not supported"),
        };
    }

    /// <summary>
    /// Change current language (<see cref="CultureInfo.CurrentCulture"/> and <see cref="CultureInfo.CurrentUICulture"/>)
    /// </summary>
    /// <param name="languageType">Language type</param>
    /// <exception cref="InvalidOperationException">Culture not supported</exception>
    public static void SetCurrentLanguage(LanguageType languageType)
    {
        var cultureInfo = ConvertToCultureInfo(languageType);

        // Setting both keeps formatting (CurrentCulture) and resource lookup (CurrentUICulture) in
        // the same language.
        CultureInfo.CurrentCulture = cultureInfo;
        CultureInfo.CurrentUICulture = cultureInfo;
    }

    /// <summary>
    /// Change current <see cref="Thread.CurrentThread"/> language (<see cref="Thread.CurrentCulture"/> and <see cref="Thread.CurrentUICulture"/>)
    /// </summary>
    /// <param name="languageType">Language type</param>
    /// <exception cref="InvalidOperationException">Culture not supported</exception>
    public static void SetCurrentThreadLanguage(LanguageType languageType)
    {
        // Throws before any culture is changed, so a bad value leaves the thread as it was.
        var cultureInfo = ConvertToCultureInfo(languageType);

        Thread.CurrentThread.CurrentUICulture = cultureInfo;
        Thread.CurrentThread.CurrentCulture = cultureInfo;
    }

    /// <summary>
    /// Get current language (from <see cref="CultureInfo.CurrentUICulture"/>)
    /// </summary>
    /// <returns>Language type</returns>
    public static LanguageType? GetCurrentLanguage()
    {
        // Passing null as the default makes an unsupported UI culture return null rather than
        // English.
        return ConvertToLanguageType(CultureInfo.CurrentUICulture, null);
    }

    /// <summary>
    /// Get current thread language (from <see cref="Thread.CurrentThread"/> and <see cref="Thread.CurrentUICulture"/>)
    /// </summary>
    /// <returns>Language type</returns>
    public static LanguageType? GetCurrenThreadLanguage()
    {
        return ConvertToLanguageType(Thread.CurrentThread.CurrentUICulture, null);
    }
}
