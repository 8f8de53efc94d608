using System.Diagnostics.CodeAnalysis;
using Telvevan.Common.Models;
using TimeZoneConverter;

namespace Telvevan.Common.Helpers;

/// <summary>
/// Identifier helper for entities, compatible with database identifiers
/// </summary>
public static class IdentifierHelper
{
    /// <summary>
    /// Default separator for entities trees
    /// </summary>
    public const char DEFAULT_TREE_SEPARTOR = '.';

    /// <summary>
    /// Create a tree id
    /// </summary>
    /// <param name="parentIds">Parent ids (the id of the base tree is returned if null or empty)</param>
    /// <param name="id">Id</param>
    /// <param name="separator">Separator</param>
    /// <returns>Tree id</returns>
    public static string CreateTreeId(string? parentIds, string id, char separator = '.')
    {
        // Separators are trimmed from both ends of each part so joining never yields doubled or
        // edge separators, e.g. ".a." under "x." gives "x.a".
        id = id.Trim(separator);

        // A null or empty parent yields the trimmed id alone, as the root of a tree.
        if (string.IsNullOrEmpty(parentIds))
            return id;

        // Only the parent's outer separators are trimmed; inner ones are kept so its existing path
        // survives.
        return $"{parentIds.AsSpan().Trim(separator)}{separator}{id}";
    }

    /// <summary>
    /// Gets the next identifier for a temporary entity (identifier from -1 to <see cref="int.MinValue"/>)
    /// </summary>
    /// <param name="list">List of entites</param>
    /// <returns>Identifier</returns>
    public static int GetNextTempIdentifier(IEnumerable<IIdentificable<int>> list)
        => Math.Min(0, list.Select(x => x.Id).DefaultIfEmpty().Min()) - 1;

    /// <summary>
    /// Gets the next identifier for a temporary entity (identifier from -1 to <see cref="long.MinValue"/>)
    /// </summary>
    /// <param name="list">List of entites</param>
    /// <returns>Identifier</returns>
    public static long GetNextTempIdentifier(IEnumerable<IIdentificable<long>> list)
        => Math.Min(0, list.Select(x => x.Id).DefaultIfEmpty().Min()) - 1;
}
