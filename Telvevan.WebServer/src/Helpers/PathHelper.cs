using System;

namespace Telvevan.WebServer.Helpers;

public static class PathHelper
{
    /// <summary>
    /// Tells a page navigation from a file request: the path is a page when its last segment has no
    /// extension, e.g. "devices" or "" (the root) but not "_framework/blazor.webassembly.js".
    /// </summary>
    public static bool IsPageRequested(ReadOnlySpan<char> path)
    {
        var lastSegment = path.Slice(path.LastIndexOf('/') + 1);

        return lastSegment.IndexOf('.') == -1;
    }
}
