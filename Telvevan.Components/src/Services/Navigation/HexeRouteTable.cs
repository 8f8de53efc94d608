using System;
using System.Collections.Generic;
using Telvevan.Common.Web.Routing;
using Telvevan.Components.Routing;

namespace Telvevan.Components.Services.Navigation
{
    /// <summary>
    /// Finds the route definition of an address among the configured routes
    /// (<see cref="Shared.RenbetiaComponentOptions.Routes"/>).
    /// A template is a path like "devices/{id:int}": literal segments match case-insensitively,
    /// "{name}" takes one segment as text, "{name:constraint}" parses it by an ASP.NET Core
    /// constraint (bool, datetime, decimal, double, float, guid, int, long), "{name?}" may be
    /// missing at the end and "{*name}" takes the rest of the path.
    /// </summary>
    public sealed class HexeRouteTable
    {
        private readonly IReadOnlyList<HexeRouteDefinition> _routes;

        public HexeRouteTable(IReadOnlyList<HexeRouteDefinition> routes)
        {
            _routes = routes;
        }

        /// <summary>
        /// The first definition, in configuration order, with a template that matches the address,
        /// and the parsed values of its parameters; null when none matches.
        /// </summary>
        public HexeRouteDefinition? FindDefinitionByNavigationUri(NavigationUri uri, out Dictionary<string, object>? parameters)
        {
            foreach (var route in _routes)
            {
                foreach (var template in route.UrlTemplates)
                {
                    if (TryMatch(template, uri.Segments, out parameters))
                        return route;
                }
            }

            parameters = null;
            return null;
        }

        internal static bool TryMatch(string template, string[] segments, out Dictionary<string, object>? parameters)
        {
            parameters = null;
            var templateSegments = template.Split('/', StringSplitOptions.RemoveEmptyEntries);
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            for (int i = 0; i < templateSegments.Length; i++)
            {
                var templateSegment = templateSegments[i];

                if (!(templateSegment.StartsWith('{') && templateSegment.EndsWith('}')))
                {
                    if (i >= segments.Length || !string.Equals(templateSegment, segments[i], StringComparison.OrdinalIgnoreCase))
                        return false;

                    continue;
                }

                var parameter = templateSegment[1..^1];
                var isCatchAll = parameter.StartsWith('*');
                var isOptional = parameter.EndsWith('?');
                parameter = parameter.TrimStart('*').TrimEnd('?');

                var constraintIndex = parameter.IndexOf(':');
                var constraint = constraintIndex > -1 ? parameter[(constraintIndex + 1)..] : null;
                var name = constraintIndex > -1 ? parameter[..constraintIndex] : parameter;

                if (isCatchAll)
                {
                    if (i < segments.Length)
                        values[name] = string.Join('/', segments, i, segments.Length - i);

                    parameters = values;
                    return true;
                }

                if (i >= segments.Length)
                {
                    // Only optional parameters may be missing, and they must all be last.
                    if (!isOptional)
                        return false;

                    continue;
                }

                if (!TryParseParameter(constraint, segments[i], out var value))
                    return false;

                values[name] = value;
            }

            if (segments.Length > templateSegments.Length)
                return false;

            parameters = values;
            return true;
        }

        private static bool TryParseParameter(string? constraint, string text, out object value)
        {
            value = text;

            if (constraint == null)
                return true;

            // A constraint outside the eight supported names never matches.
            if (!RouteParameterConstraint.TryParse(constraint, out var constraintType))
                return false;

            var targetType = constraintType switch
            {
                RouteParameterConstraintType.Bool => typeof(bool),
                RouteParameterConstraintType.DateTime => typeof(DateTime),
                RouteParameterConstraintType.Decimal => typeof(decimal),
                RouteParameterConstraintType.Double => typeof(double),
                RouteParameterConstraintType.Float => typeof(float),
                RouteParameterConstraintType.Guid => typeof(Guid),
                RouteParameterConstraintType.Int => typeof(int),
                _ => typeof(long)
            };

            if (!UrlValueParser.TryGetByTargetType(targetType, out var parser) || !parser.TryParse(text.AsSpan(), out var parsed))
                return false;

            value = parsed;
            return true;
        }
    }
}
