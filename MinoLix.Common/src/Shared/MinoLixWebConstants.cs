/*
 * Shared string constants for the client application name, two cookie names and a fallback path.
 */
namespace MinoLix.Common.Shared;

public static class MinoLixWebConstants
{
    public const string CLIENT_APPLICATION_NAME = "minolix";

    // Request validation and session cookie names.
    public const string SESSION_COOKIE_NAME = "minolix-session";
    public const string ANTIFORGERY_TOKEN_COOKIE_NAME = "minolix-xsrf-token";

    /// <summary>
    /// A rooted relative path, not an absolute URL.
    /// </summary>
    public const string FALLBACK_REDIRECT_RELATIVE_PATH = "/home";
}
