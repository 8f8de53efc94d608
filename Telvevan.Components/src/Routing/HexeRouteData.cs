/*
 * Carries the result of resolving a route: the target uri, the caller uri, the matched route
 * parameter values and whether the route is being restored. It offers typed lookups of route
 * parameters and of query string tokens. In both lookups, any missing piece or failed step returns
 * false and leaves the out value at its default.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Telvevan.Components.Services.Navigation;
using Telvevan.Common.Web.Routing;


namespace Telvevan.Components.Routing
{
    /// <inheritdoc />
    public class HexeRouteData : NavigationRouteData
    {
        /// <summary>
        /// Gets the value that indicates if Hexe router is restoring the route.
        /// </summary>
        /// <value>
        /// True when the route is being restored, otherwise False.
        /// </value>
        public bool IsRestore { get; }

        internal HexeRouteData(NavigationUri uri, NavigationUri? callerUri, Dictionary<string, object> routeParameterValues, bool isRestore)
        {
            IsRestore = isRestore;
            Uri = uri;
            CallerUri = callerUri;
            ParameterValues = routeParameterValues;
        }

        public bool TryGetParamValue<T>(string name, [NotNullWhen(true)] out T? value)
        {
            value = default;
            // A null parameter map is treated the same as a missing name.
            if (ParameterValues == null || !ParameterValues.TryGetValue(name, out var obj))
            {
                return false;
            }

            // The stored object is cast directly, with no conversion, so a value of another type
            // throws InvalidCastException.
            value = (T)obj;
            return true;
        }

        public bool TryGetQueryStringParamValue<T>(string name, [NotNullWhen(true)] out T? value)
        {
            value = default;
            if (Uri.QueryStringTokens == null || Uri.QueryStringTokens.Count == 0)
            {
                return false;
            }

            if (!Uri.QueryStringTokens.TryGetValue(name, out string? tokenVal))
            {
                return false;
            }

            // The parser is chosen by the requested type T; a type with no registered parser
            // returns false.
            if (!UrlValueParser.TryGetByTargetType(typeof(T), out var parser))
            {
                return false;
            }

            // The token is percent-decoded before parsing, so an encoded value such as "a%20b" is
            // parsed as "a b".
            var unescapedVal = System.Uri.UnescapeDataString(tokenVal);
            // A failed parse and a successful parse that yields null both return false.
            if (!parser.TryParse(unescapedVal.AsSpan(), out object? parsedValue) || parsedValue == null)
            {
                return false;
            }


            value = (T)parsedValue;
            return true;
        }
    }
}
