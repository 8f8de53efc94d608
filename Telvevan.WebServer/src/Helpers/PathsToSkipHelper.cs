using System;
using System.Linq;

namespace Telvevan.WebServer.Helpers;

/// <summary>
/// Set of request paths a middleware leaves alone; entries and paths are compared with their slashes
/// trimmed at both ends and ignoring case, so "/health/" and "health" match the entry "/health".
/// </summary>
public sealed class PathsToSkipHelper
{
    private readonly string[] _paths;

    private PathsToSkipHelper(string[] paths)
    {
        _paths = paths;
    }

    public static PathsToSkipHelper Create(string[] defaults, string[] extra)
    {
        return new PathsToSkipHelper([.. defaults.Concat(extra ?? []).Select(path => path.Trim('/'))]);
    }

    public bool Contains(ReadOnlySpan<char> path)
    {
        path = path.Trim('/');

        foreach (var skippedPath in _paths)
        {
            if (path.Equals(skippedPath.AsSpan(), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }
}
