using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;

namespace Telvevan.Common.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// CHaracter used to divide kebab case words
    /// </summary>
    private const char KEBAB_CASE_DIVIDER = '-';

    /// <summary>
    /// Make the first char of the string, to uppercase
    /// </summary>
    [return: NotNullIfNotNull("source")]
    public static string ToFirstCharUpper(this string source)
    {
        // Every case conversion trims edge whitespace first, so "  abc" becomes "Abc"; null and
        // blank inputs come back unchanged.
        var span = source.AsSpan().Trim();

        if (span.IsEmpty)
        {
            return source;
        }

        var array = new char[span.Length];
        span.CopyTo(array);
        array[0] = char.ToUpperInvariant(array[0]);

        return new string(array);
    }

    /// <summary>
    /// Make the first char of the string, to lowercase
    /// </summary>
    [return: NotNullIfNotNull("source")]
    public static string ToFirstCharLower(this string source)
    {
        var span = source.AsSpan().Trim();
        if (span.IsEmpty)
        {
            return source;
        }

        var array = new char[span.Length];
        span.CopyTo(array);
        array[0] = char.ToLowerInvariant(array[0]);

        return new string(array);
    }

    /// <summary>
    /// Converts a string to kebab-case (all lowercase with dashes separating words).
    /// </summary>
    [return: NotNullIfNotNull("source")]
    public static string ToKebabCase(this string source)
    {
        // "HTMLParser2x" becomes "html-parser-2x": a capital followed by a lowercase letter starts
        // a word, and digits start a new word after a letter.
        var span = source.AsSpan().Trim();

        // No source or empty string, no need to continue
        if (span.IsEmpty)
        {
            return source;
        }

        var builder = new StringBuilder(span.Length);

        for (var i = 0; i < span.Length; i++)
        {
            var @char = span[i];
            if (i == 0)
            {
                // The first character is never preceded by a dash, even when it is a symbol; a
                // leading dash is removed by the final Trim.
                builder.Append(@char); // First char, append directly
                continue;
            }

            // Any run of symbols or spaces collapses into a single dash.
            if (!char.IsLetterOrDigit(@char))
            {
                // Not a letter or digit (space, underscore, etc.)

                if (builder[^1] != KEBAB_CASE_DIVIDER)
                {
                    // Ensure no consecutive dashes
                    builder.Append(KEBAB_CASE_DIVIDER);
                }

                // else, don't append any dash
                continue;
            }

            if (char.IsLower(@char))
            {
                builder.Append(@char); // Lowercase letter append directly, don't consider digits
                continue;
            }

            if (char.IsDigit(@char))
            {
                // If current char is digit, 
                // we add the dash divisor only if previous char is not a digit
                builder.AppendChar(in @char, char.IsDigit);

                continue;
            }

            // Current char is uppercase letter
            if (i + 1 != span.Length && char.IsLower(span[i + 1]))
            {
                // Next char is lowercase, so the current char starts a new word
                builder.AppendChar(in @char, _ => false);

                continue;
            }

            // A capital that follows a capital stays in the same word, keeping acronyms together.
            builder.AppendChar(in @char, char.IsUpper);
        }

        // Dashes are trimmed from both ends and the whole result is lowercased invariantly.
        return builder.ToString().Trim(KEBAB_CASE_DIVIDER).ToLowerInvariant();
    }

    /// <summary>
    /// Converts a string to camelCase (first word lowercase, all others capitalized, no dashes).
    /// Handles strings already in kebab-case by converting them to camelCase.
    /// </summary>
    [return: NotNullIfNotNull("source")]
    public static string ToCamelCase(this string source)
    {
        // Going through kebab case makes "Foo Bar", "foo_bar" and "FooBar" all give "fooBar".
        var kebabCaseStr = source?.ToKebabCase();
        var span = kebabCaseStr.AsSpan();

        if (span.IsEmpty)
        {
            return kebabCaseStr;
        }

        var capitalize = false;
        var builder = new StringBuilder(span.Length);

        foreach (var @char in span)
        {
            if (@char == KEBAB_CASE_DIVIDER)
            {
                // Separator (dash), mark next character to be capitalized
                capitalize = true;
                continue;
            }

            if (capitalize)
            {
                builder.Append(char.ToUpperInvariant(@char));
                capitalize = false;
            }
            else
            {
                builder.Append(@char);
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Converts a string to PascalCase (all words capitalized, including the first one, no dashes).
    /// Handles strings in kebab-case by converting them to PascalCase.
    /// </summary>
    [return: NotNullIfNotNull("source")]
    public static string ToPascalCase(this string source)
    {
        if (source == null)
        {
            return null;
        }

        var camelCaseStr = source.ToCamelCase();
        if (camelCaseStr == null)
        {
            return null;
        }

        // Upper-casing the first character of the camel-case form gives PascalCase: "foo-bar"
        // becomes "FooBar".
        return camelCaseStr.ToFirstCharUpper();
    }

    /// <summary>
    /// Replace the first ocuuence of the search string in the given string
    /// </summary>
    [return: NotNullIfNotNull("text")]
    public static string ReplaceFirst(this string text, string search, string replace, StringComparison stringComparison = StringComparison.Ordinal)
    {
        var span = text.AsSpan();
        var spanSearch = search.AsSpan();

        // An empty search string returns the text unchanged instead of inserting the replacement
        // at the start.
        if (span.IsEmpty || spanSearch.IsEmpty)
        {
            return text;
        }

        var index = span.IndexOf(spanSearch, stringComparison);
        if (index == -1)
        {
            return text;
        }

        return string.Concat(span.Slice(0, index), replace.AsSpan(), span.Slice(index + spanSearch.Length));
    }

    #region Private implementation

    /// <summary>
    /// Appends a character to the builder, preceded by a dash if conditions are met
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void AppendChar(this StringBuilder builder, in char @char, Func<char, bool> checkPreviousChar)
    {
        // Callers only use this after the first character has been appended, so the builder is
        // never empty here.
        var current = builder[^1];
        // The predicate decides which previous characters need no dash; a previous dash never gets
        // a second one.
        if (!checkPreviousChar(current) && current != KEBAB_CASE_DIVIDER)
        {
            builder.Append(KEBAB_CASE_DIVIDER);
        }

        builder.Append(@char);
    }
    #endregion   
}
