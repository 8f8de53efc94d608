using System.Diagnostics.CodeAnalysis;
using Telvevan.Common.Enums;
using Telvevan.MVVM.Abstractions;

namespace Telvevan.MVVM.Helpers;

/// <summary>
/// Provides helper methods for handling translations.
/// </summary>
public static class TranslationHelper
{
    /// <summary>
    /// Initializes a list of translations so that at least one translation exists for each supported language.
    /// </summary>
    /// <typeparam name="TTranslation">The type of translation. Must implement <see cref="ITranslation"/> and have a parameterless public constructor.</typeparam>
    /// <param name="translations">The list of translations to ​​initialize.</param>
    public static void InitializeList<TTranslation>(List<TTranslation> translations)
        where TTranslation : ITranslation, new()
    {
        // Existing entries are kept, duplicates included; only missing languages are added, each
        // with an empty entry.
        HashSet<LanguageType> supportedLanguages = translations
            .Select(translation => translation.LanguageType)
            .ToHashSet();
        foreach (LanguageType languageType in Enum.GetValues<LanguageType>())
        {
            if (!supportedLanguages.Contains(languageType))
            {
                translations.Add(new TTranslation() { LanguageType = languageType });
            }
        }

        // The final sort orders entries by language enum value, so new entries do not stay at the
        // end of the list.
        translations.Sort(TranslationComparison<TTranslation>.Default);
    }

    /// <summary>
    /// Initialize a list of typed translation so that at least one translation exists for each supported language.
    /// </summary>
    /// <typeparam name="TTranslation">The type of translation. Must implement <see cref="ITypedTranslation{TType}"/> and have a parameterless public constructor.</typeparam>
    /// <typeparam name="TType">The type of the value accepted by the translations.</typeparam>
    /// <param name="translations">The list of translations to ​​initialize.</param>
    public static void InitializeList<TTranslation, TType>(List<TTranslation> translations)
        where TTranslation : ITypedTranslation<TType>, new()
        where TType : struct, Enum
    {
        // Missing entries are filled per language and type pair, so the list ends up with every
        // combination of the two enums.
        HashSet<(LanguageType languageType, TType type)> supportedLanguageAndTypes = translations
            .Select(translation => (translation.LanguageType, translation.Type))
            .ToHashSet();
        foreach (LanguageType languageType in Enum.GetValues<LanguageType>())
        {
            foreach (var type in Enum.GetValues<TType>())
            {
                if (!supportedLanguageAndTypes.Contains((languageType, type)))
                {
                    translations.Add(new TTranslation() { LanguageType = languageType, Type = type });
                }
            }
        }

        // Entries are sorted by language, then by type.
        translations.Sort(TypedTranslationComparison<TTranslation, TType>.Default);
    }

    /// <summary>
    /// Resolves a text using the given languages and with a fallback in case of missing text and/or translations.
    /// </summary>
    /// <param name="translations">The list of translations.</param>
    /// <param name="languageType">The language to be used to retrieve the text to resolve.</param>
    /// <param name="fallback">The default value to be used when the text could not be resolved.</param>
    /// <param name="fallbackLanguageType">The fallback language to be used when the text in the given language is not found, if <c>null</c> the current one will be used.</param>
    [return: NotNullIfNotNull(nameof(fallback))]
    public static string? ResolveText(IEnumerable<ITranslation> translations, LanguageType languageType, string? fallback = default, LanguageType? fallbackLanguageType = null)
    {
        // Untyped translations ignore nothing.
        return ResolveText(translations, _ => false, languageType, fallback, fallbackLanguageType);
    }

    /// <summary>
    /// Resolves a text using the given languages with a fallback in case of missing text and/or translations and filtering the translations by a given value.
    /// </summary>
    /// <typeparam name="TType">The type of the value accepted by the translations.</typeparam>
    /// <param name="translations">The list of translations.</param>
    /// <param name="type">The type to be used to filter translations.</param>
    /// <param name="languageType">The language to be used to retrieve the text to resolve.</param>
    /// <param name="fallback">The default value to be used when the text could not be resolved.</param>
    /// <param name="fallbackLanguageType">The fallback language to be used when the text in the given language is not found, if <c>null</c> the current one will be used.</param>
    [return: NotNullIfNotNull(nameof(fallback))]
    public static string? ResolveText<TType>(IEnumerable<ITypedTranslation<TType>> translations, TType type, LanguageType languageType, string? fallback = default, LanguageType? fallbackLanguageType = null)
        where TType : struct, Enum
    {
        // Translations whose type differs from the requested one are skipped.
        return ResolveText(translations, (translation) => translation.Type.Equals(type) == false, languageType, fallback, fallbackLanguageType);
    }

    [return: NotNullIfNotNull(nameof(fallback))]
    private static string? ResolveText<TTranslation>(IEnumerable<TTranslation> translations, Func<TTranslation, bool> isToIgnore, LanguageType languageType, string? fallback, LanguageType? fallbackLanguageType)
        where TTranslation : ITranslation
    {
        // A null source or an empty read-only list returns the fallback without enumerating.
        if (translations is null || translations is IReadOnlyList<TTranslation> { Count: 0 })
        {
            return fallback;
        }

        string? foundText;
        if ((foundText = ResolveText(languageType)) != null)
        {
            return foundText;
        }

        // The fallback language is tried only when it differs from the requested one, which avoids
        // a second identical scan.
        if (fallbackLanguageType is LanguageType languageTypeToUse && languageTypeToUse != languageType && (foundText = ResolveText(languageTypeToUse)) != null)
        {
            return foundText;
        }

        return fallback;

        string? ResolveText(LanguageType languageTypeToResolve)
        {
            foreach (TTranslation translation in translations)
            {
                if (isToIgnore(translation))
                {
                    continue;
                }

                if (translation.LanguageType == languageTypeToResolve)
                {
                    // An entry with null or empty text is skipped, so a later entry in the same
                    // language can still provide the text.
                    if (string.IsNullOrEmpty(translation.Text))
                    {
                        continue;
                    }

                    return translation.Text;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Compares by language only, so List.Sort, which is not stable, may reorder entries that share
    /// a language.
    /// </summary>
    private sealed class TranslationComparison<TTranslation>() : IComparer<TTranslation>
        where TTranslation : ITranslation, new()
    {
        public static TranslationComparison<TTranslation> Default { get; } = new TranslationComparison<TTranslation>();

        public int Compare(TTranslation? x, TTranslation? y)
        {
            return Comparer<LanguageType>.Default.Compare(x!.LanguageType, y!.LanguageType);
        }
    }

    private sealed class TypedTranslationComparison<TTranslation, TType>() : IComparer<TTranslation>
        where TTranslation : ITypedTranslation<TType>, new()
        where TType : struct, Enum
    {
        public static TypedTranslationComparison<TTranslation, TType> Default { get; } = new TypedTranslationComparison<TTranslation, TType>();

        public int Compare(TTranslation? x, TTranslation? y)
        {
            int comparison = Comparer<LanguageType>.Default.Compare(x!.LanguageType, y!.LanguageType);
            if (comparison != 0)
            {
                return comparison;
            }

            return Comparer<TType>.Default.Compare(x.Type, y.Type);
        }
    }
}
