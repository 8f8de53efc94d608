/*
 * Parses AMQP connection strings into optional parts and rebuilds a full Uri from them. TryParse
 * accepts only strings starting with amqp or amqps, ignoring case. It handles three host-less
 * shorthand forms itself (port only, virtual host only, credentials only) and hands anything else
 * to System.Uri. Parts it cannot find stay null. ToUriWithDefaults later replaces each null with
 * the guest, 5672 or "/" default. Both parsing paths use GetCredentialsFromUserInfo to split
 * "user:password".
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Telvevan.IntegrationEvents.EventBus.RabbitMQ;

readonly struct RabbitMQUri
{
    public const string DefaultUsername = "guest";
    public const string DefaultPassword = "guest";
    public const int DefaultPort = 5672;
    public const int DefaultStreamPort = 5552;
    public const string DefaultVirtualHost = "/";

    private const string AmqpScheme = "amqp";
    private const string AmqpsScheme = "amqps";

    public string? Scheme { get; init; }
    public string? Host { get; init; }
    public int? Port { get; init; }
    public string? Username { get; init; }
    public string? Password { get; init; }
    public string? VirtualHost { get; init; }

    public static bool TryParse([StringSyntax("Uri")] string? uri, out RabbitMQUri rabbitMQUri)
    {
        rabbitMQUri = default;

        if (string.IsNullOrEmpty(uri))
        {
            return false;
        }

        string? scheme;

        // amqps is tested first because every "amqps" string also starts with "amqp".
        if (uri.StartsWith(AmqpsScheme, StringComparison.OrdinalIgnoreCase))
        {
            scheme = AmqpsScheme;
        }
        else if (uri.StartsWith(AmqpScheme, StringComparison.OrdinalIgnoreCase))
        {
            scheme = AmqpScheme;
        }
        else
        {
            return false;
        }

        // The three characters after the scheme are skipped without being checked, so a string
        // with no room for them is rejected; "amqp" alone has length 4, less than 7.
        if (uri.Length < scheme.Length + 3)
        {
            return false;
        }

        ReadOnlySpan<char> uriSpan = uri.AsSpan(scheme.Length + 3);

        bool handled = false;
        int? port = null;
        string? username = null;
        string? password = null;
        string? virtualHost = null;

        if (uriSpan.Length > 0)
        {
            if (uriSpan[0] is ':')
            {
                handled = true;
                if (int.TryParse(uriSpan[1..], out int parsed) && parsed > 0)
                {
                    port = parsed;
                }
            }
            else if (uriSpan[0] is '/' && !uriSpan[1..].Contains('/'))
            {
                uriSpan = uriSpan[1..];
                virtualHost = uriSpan.ToString();
                handled = true;
            }
            else if (uriSpan[^1] is '@')
            {
                (username, password) = GetCredentialsFromUserInfo(uriSpan[..^1], true);
                handled = true;
            }
        }

        string? host = null;

        if (!handled)
        {
            // If the raw string is rejected, the fully unescaped form gets a second try.
            if (!Uri.TryCreate(uri, UriKind.Absolute, out Uri? uriObject)
                && !Uri.TryCreate(Uri.UnescapeDataString(uri), UriKind.Absolute, out uriObject))
            {
                return false;
            }

            host = uriObject.Host;

            // A non-positive Port leaves port null, so the default port is used later.
            if (uriObject.Port > 0)
            {
                port = uriObject.Port;
            }

            // Credentials are unescaped only when Uri reports that the user info was not already
            // escaped.
            if (!string.IsNullOrEmpty(uriObject.UserInfo))
            {
                (username, password) = GetCredentialsFromUserInfo(uriObject.UserInfo.AsSpan(), !uriObject.UserEscaped);
            }

            // The path without its leading slash, unescaped, becomes the virtual host, so
            // "/my%2Fvh" gives "my/vh"; an empty path becomes null and gets the default "/".
            virtualHost = Uri.UnescapeDataString(uriObject.AbsolutePath.TrimStart('/'));

            if (virtualHost.Length == 0)
            {
                virtualHost = null;
            }
        }

        rabbitMQUri = new RabbitMQUri
        {
            Scheme = scheme,
            Host = host ?? string.Empty,
            Port = port,
            Username = username,
            Password = password,
            VirtualHost = virtualHost
        };

        return true;
    }

    public Uri ToUriWithDefaults()
    {
        // Credentials and virtual host are escaped as they are written, reversing the unescaping
        // in TryParse.
        StringBuilder sb = new StringBuilder(Scheme ?? AmqpScheme).Append("://");

        sb.Append(Uri.EscapeDataString(Username ?? DefaultUsername)).Append(':').Append(Uri.EscapeDataString(Password ?? DefaultPassword));

        sb.Append('@').Append(Host).Append(':').Append(Port ?? DefaultPort);

        // A named virtual host is escaped as one segment, so "a/b" is written as "/a%2Fb".
        sb.Append(VirtualHost is null ? DefaultVirtualHost : "/" + Uri.EscapeDataString(VirtualHost));

        return new Uri(sb.ToString(), UriKind.Absolute);
    }

    internal static (string? username, string? password) GetCredentialsFromUserInfo(ReadOnlySpan<char> userInfoSpan,
        bool escape)
    {
        string? username = null;
        string? password = null;

        // With only two ranges, Split puts any remainder into the second, so "user:pa:ss" gives
        // the password "pa:ss".
        Span<Range> userInfoSpanRange = new Range[2];

        // Entries are trimmed, and empty ones are dropped, so "user:" yields a username and no
        // password.
        int usersCount = userInfoSpan.Split(
            userInfoSpanRange,
            ':',
            StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        if (usersCount > 0)
        {
            username = GetUserInfoPart(userInfoSpan, userInfoSpanRange[0]);
        }

        if (usersCount > 1)
        {
            password = GetUserInfoPart(userInfoSpan, userInfoSpanRange[1]);
        }

        return (username, password);

        string? GetUserInfoPart(ReadOnlySpan<char> userInfoSpan, Range range)
        {
            (int offset, int length) = range.GetOffsetAndLength(userInfoSpan.Length);
            var part = userInfoSpan.Slice(offset, length).ToString();

            // When escape is true the part is unescaped, so "p%40ss" becomes "p@ss".
            return escape ? Uri.UnescapeDataString(part) : part;
        }
    }
}
