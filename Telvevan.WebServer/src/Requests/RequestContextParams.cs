/*
 * Captures the caller's user agent, client hints, remote IP address and language from an HTTP
 * request, and forwards the language and address as gRPC call metadata. All values are read once
 * when the object is built, either from an explicit context via Create or from the accessor's
 * current context, and user-agent parsing is deferred until first asked for.
 */
using Grpc.Core;
using Telvevan.Common.Enums;
using Telvevan.Common.Helpers;
using Telvevan.Common.Web.UserAgent;
using Telvevan.Grpc.Extensions;
using System;
using System.Globalization;
using System.Threading;
using IContextAccessor = Microsoft.AspNetCore.Http.IHttpContextAccessor;
using UserAgentHelper = Telvevan.Common.Web.UserAgent.UserAgentInfo;

namespace Telvevan.WebServer.Requests;

public class RequestContextParams
{
    public string UserAgent { get; }
    public UserAgentClientHints ClientHints { get; }

    public string IpAddress { get; }
    public LanguageType LanguageType { get; }

    private UserAgentHelper _userAgentInfo;
    private bool _userAgentInfoResolved;

    public RequestContextParams(IContextAccessor httpContextAccessor) : this(null, httpContextAccessor)
    {
    }

    public static RequestContextParams Create(Microsoft.AspNetCore.Http.HttpContext httpContext)
    {
        return new RequestContextParams(httpContext, null);
    }

    /// <summary>
    /// An explicit context takes precedence; without one the accessor must hold a current context,
    /// or construction throws.
    /// </summary>
    protected RequestContextParams(Microsoft.AspNetCore.Http.HttpContext httpContext,
        IContextAccessor httpContextAccessor)
    {
        if (httpContext == null)
        {
            if (httpContextAccessor?.HttpContext == null)
            {
                throw new InvalidOperationException("Unable to retrieve http context");
            }

            httpContext = httpContextAccessor.HttpContext;
        }

        var headers = httpContext.Request.Headers;
        UserAgent = headers.UserAgent.ToString();
        ClientHints = UserAgentClientHints.Read(headers);

        var connection = httpContext.Connection;
        // Null when the connection reports no remote address, in which case CreateCallOptions
        // sends no address header.
        IpAddress = connection.RemoteIpAddress?.ToString();
        // Read from the current UI culture when built, so create this after the request culture is
        // set; unmapped cultures become English.
        LanguageType = LanguageHelper.ConvertToLanguageType(CultureInfo.CurrentUICulture) ?? LanguageType.English;
    }

    public virtual CallOptions CreateCallOptions(CancellationToken cancellationToken)
    {
        var metaData = new Metadata();
        metaData.WithLanguageType(LanguageType);

        if (!string.IsNullOrEmpty(IpAddress))
        {
            metaData.WithIpAddress(IpAddress);
        }

        return new CallOptions()
            .WithCancellationToken(cancellationToken)
            .WithHeaders(metaData);
    }

    public virtual UserAgentHelper GetUserAgentInfo()
    {
        // The flag caches the parse result, including a null one, so parsing runs at most once per
        // instance.
        if (!_userAgentInfoResolved)
        {
            // Parse takes the hints by reference, and a get-only property cannot be passed by ref,
            // so they are copied into a local first.
            var clientHints = ClientHints;
            _userAgentInfo = UserAgentHelper.Parse(UserAgent, ref clientHints);
            _userAgentInfoResolved = true;
        }

        return _userAgentInfo;
    }
}
