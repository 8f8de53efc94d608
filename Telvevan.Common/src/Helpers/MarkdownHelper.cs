/*
 * Converts Markdown to HTML with raw HTML disabled, after stripping the link from any link or
 * autolink whose destination starts with "//" or has a scheme outside the allowed set. ToHtml
 * parses with the pipeline, rewrites the tree through UnwrapDisallowedDestinations, then renders
 * with the same pipeline. Both destination checks first clean the text into a scratch buffer.
 */
using Markdig;
using Markdig.Extensions.EmphasisExtras;
using Markdig.Extensions.TaskLists;
using Markdig.Syntax;
using Markdig.Syntax.Inlines;

namespace Telvevan.Common.Helpers;

/// <summary>
/// Helper class for Markdown
/// </summary>
public static class MarkdownHelper
{
    private static readonly HashSet<string> ALLOWED_SCHEMES = new(StringComparer.OrdinalIgnoreCase)
    {
        "http",
        "https",
        "mailto",
        "tel"
    };

    private static readonly MarkdownPipeline PIPELINE = new MarkdownPipelineBuilder()
        .UseEmphasisExtras(EmphasisExtraOptions.Strikethrough)
        .UsePipeTables()
        .UseTaskLists()
        .DisableHtml()
        .Build();

    /// <summary>
    /// Convert a Markdown content to HTML
    /// </summary>
    /// <param name="markdown">Markdown content (null, empty or no contents returns empty string "")</param>
    /// <returns>Converted HTML from Markdown</returns>
    public static string ToHtml(string? markdown)
    {
        if (string.IsNullOrWhiteSpace(markdown))
            return string.Empty;

        var document = Markdown.Parse(markdown, PIPELINE);

        UnwrapDisallowedDestinations(document);

        return Markdown.ToHtml(document, PIPELINE);
    }

    private static void UnwrapDisallowedDestinations(Markdig.Syntax.MarkdownDocument document)
    {
        // ToArray takes the matches before any are removed, so the removals don't disturb the tree
        // walk.
        foreach (var link in document.Descendants<LinkInline>().Where(link => !IsAllowedDestination(link.Url)).ToArray())
        {
            // The link's children are moved out before removing it, so its text stays as plain
            // content, e.g. [x](javascript:y) renders as just "x".
            link.MoveChildrenAfter(link);
            link.Remove();
        }

        foreach (var autolink in document.Descendants<AutolinkInline>().Where(autolink => !IsAllowedDestination(autolink.Url)).ToArray())
        {
            // A rejected autolink stays visible as literal text, without the link.
            autolink.ReplaceBy(new LiteralInline(autolink.Url ?? string.Empty));
        }
    }

    private static bool IsAllowedDestination(string? destination)
    {
        if (destination == null)
            return true;

        if (IsProtocolRelative(destination))
            return false;

        var scheme = ExtractScheme(destination);

        // Without a scheme, a destination such as "page.html" or "#top" is treated as relative and
        // allowed.
        return scheme == null || ALLOWED_SCHEMES.Contains(scheme);
    }

    private static bool IsProtocolRelative(string destination)
    {
        const int maxLength = 512;

        // Cleaning only drops characters, so a buffer as long as the input is enough; up to 512
        // chars go on the stack, longer ones on the heap.
        Span<char> buffer = destination.Length <= maxLength
                          ? stackalloc char[destination.Length]
                          : new char[destination.Length];

        return CleanDestination(destination, buffer).StartsWith("//".AsSpan(), StringComparison.Ordinal);
    }

    private static string? ExtractScheme(string destination)
    {
        const int maxLength = 512;

        Span<char> buffer = destination.Length <= maxLength
                          ? stackalloc char[destination.Length]
                          : new char[destination.Length];

        var remaining = CleanDestination(destination, buffer);

        // Example: " Java\tScript:x" cleans to "JavaScript:x" and yields "javascript", which is
        // not allowed.
        if (remaining.IsEmpty || !char.IsAsciiLetter(remaining[0]))
            return null;

        for (int i = 1; i < remaining.Length; i++)
        {
            var character = remaining[i];

            if (character == ':')
                return remaining[..i].ToString().ToLowerInvariant();

            if (!char.IsAsciiLetterOrDigit(character) && character != '+' && character != '-' && character != '.')
                return null;
        }

        // No ':' was found, so there is no scheme.
        return null;
    }

    private static ReadOnlySpan<char> CleanDestination(string destination, Span<char> buffer)
    {
        var index = 0;

        foreach (var character in destination)
        {
            // Dropping these first means a tab or newline cannot split "//" or a scheme name and
            // slip past the checks.
            if (character == '\t' || character == '\n' || character == '\r')
                continue;

            buffer[index++] = character;
        }

        return buffer[..index].Trim();
    }
}
