/*
 * Splits an application URL into a base-relative path, unescaped path segments, the query string
 * with its tokens, and an optional virtual identifier marked by a caller-chosen character.
 * ParseUri makes relative input absolute with ToAbsoluteUri, cuts off the base with
 * ToBaseRelativePath, which throws ArgumentException for a URL outside the base, and can write a
 * new identifier into the kept URL. The returned NavigationUri holds both an identifier-free URL
 * and the original or rewritten one.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.AspNetCore.Components.Routing;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Telvevan.Components.Services.Navigation
{
    internal static class NavigationUriHelper
    {
        /// <summary>
        /// Either character ends the path; '#' is treated like '?', so a fragment is kept and
        /// tokenized as query text.
        /// </summary>
        private static readonly char[] QUERY_OR_HASH_START_CHARS = { '?', '#' };

        /// <summary>
        /// Extracts information from an absolute Uri based on the base Uri of the application.
        /// </summary>
        /// <param name="baseUri"></param>
        /// <param name="uri"></param>
        /// <param name="virtualUrlIdentifierChar"></param>
        /// <returns></returns>
        public static NavigationUri ParseUri([StringSyntax(StringSyntaxAttribute.Uri)] string baseUri, [StringSyntax(StringSyntaxAttribute.Uri)] string uri, char virtualUrlIdentifierChar, string virtualIdentifierToReplace = null)
        {
            // The base is stored and compared without a trailing slash; one is added back only
            // when resolving relative input below.
            baseUri = baseUri.Trim('/');
            uri = uri.Trim('/');

            if (!IsAbsoluteUri(uri))
                uri = ToAbsoluteUri(baseUri + "/", uri).AbsoluteUri;

            var relativePart = ToBaseRelativePath(baseUri, uri).Trim('/');
            string queryString = null;

            Dictionary<string, string> queryStringTokens = null;

            var indexOfQuestionMarkOrHash = relativePart.IndexOfAny(QUERY_OR_HASH_START_CHARS);

            if (indexOfQuestionMarkOrHash > -1)
            {
                queryString = relativePart.Substring(indexOfQuestionMarkOrHash + 1);
                relativePart = relativePart.Substring(0, indexOfQuestionMarkOrHash);

                if (queryString.Length > 0)
                {
                    // Keys without '=' map to null; a value may contain '=' because only the first
                    // one splits. A repeated key keeps its first value.
                    queryStringTokens = queryString.Split('&')
                        .Select(token => token.Split('=', 2))
                        .DistinctBy(tokenParts => tokenParts[0])
                        .ToDictionary(tokenParts => tokenParts[0], tokenParts => tokenParts.Length > 1 ? tokenParts[1] : null);
                }
            }

            string virtualUrlIdentifier = null;
            // Only the first identifier character in the path counts; the identifier keeps that
            // character until after the Replace below, so AbsoluteUri loses it too.
            var indexOfVirtualUrlStart = relativePart.IndexOf(virtualUrlIdentifierChar);
            
            if (indexOfVirtualUrlStart > -1)
            {
                virtualUrlIdentifier = relativePart.Substring(indexOfVirtualUrlStart);
                relativePart = relativePart.Substring(0, indexOfVirtualUrlStart);
            }

            var clearedUrl = uri;
            var absoluteUri = clearedUrl;
            
            if (!string.IsNullOrEmpty(virtualUrlIdentifier))
            {
                absoluteUri = absoluteUri.Replace(virtualUrlIdentifier, null);

                virtualUrlIdentifier = virtualUrlIdentifier.Substring(1);

                // A bare trailing character, as in 'orders/42!', gives no identifier, and the
                // character is removed from OriginalAbsoluteUri as well.
                if (virtualUrlIdentifier.Length == 0)
                {
                    virtualUrlIdentifier = null;
                    clearedUrl = clearedUrl.Replace(virtualUrlIdentifierChar.ToString(), null);
                }
            }

            var segments = relativePart.Split('/', StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < segments.Length; i++)
            {
                var originalSegment = segments[i];
                // Splitting happens before unescaping, so an encoded '/' stays inside one segment;
                // an encoded identifier character that surfaces is cut off with what follows it.
                var segment = Uri.UnescapeDataString(originalSegment);

                var segmentVirtualUrlIdentifierIndex = segment.IndexOf(virtualUrlIdentifierChar);

                if (segmentVirtualUrlIdentifierIndex > -1)
                    segment = segment.Substring(0, segmentVirtualUrlIdentifierIndex);

                segments[i] = segment;
            }

            if (!string.IsNullOrEmpty(virtualIdentifierToReplace))
            {
                if (!string.IsNullOrEmpty(virtualUrlIdentifier))
                {
                    var indexOfEndOfPath = clearedUrl.IndexOfAny(QUERY_OR_HASH_START_CHARS);

                    if (indexOfEndOfPath < 0)
                        indexOfEndOfPath = clearedUrl.Length;

                    var indexOfIdentifier = indexOfEndOfPath - virtualUrlIdentifier.Length;
                    clearedUrl = $"{clearedUrl.Substring(0, indexOfIdentifier)}{virtualIdentifierToReplace}{clearedUrl.Substring(indexOfEndOfPath)}";
                }
                else
                {
                    // With no identifier yet, the character and the replacement are inserted
                    // before the query or hash, or appended when there is none.
                    var indexOfEndOfUrl = clearedUrl.IndexOfAny(QUERY_OR_HASH_START_CHARS);

                    if (indexOfEndOfUrl > -1)
                        clearedUrl = $"{clearedUrl.Substring(0, indexOfEndOfUrl)}{virtualUrlIdentifierChar}{virtualIdentifierToReplace}{clearedUrl.Substring(indexOfEndOfUrl)}";
                    else
                        clearedUrl += $"{virtualUrlIdentifierChar}{virtualIdentifierToReplace}";
                }

                virtualUrlIdentifier = virtualIdentifierToReplace;
            }

            // The relative forms come from deleting the trimmed base text, not from
            // ToBaseRelativePath.
            var parsedUri = new NavigationUri
            {
                BaseUri = baseUri,
                AbsoluteUri = absoluteUri,
                OriginalAbsoluteUri = clearedUrl,
                RelativeUri = absoluteUri.Replace(baseUri, null).Trim('/'),
                OriginalRelativeUri = clearedUrl.Replace(baseUri, null).Trim('/'),
                LocationPath = relativePart,
                QueryString = queryString,
                VirtualUrlIdentifier = virtualUrlIdentifier,
                Segments = segments,
                QueryStringTokens = queryStringTokens
            };

            return parsedUri;
        }

        /// <summary>
        /// Checks whether the specified Uri is an absolute Uri.
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static bool IsAbsoluteUri([StringSyntax(StringSyntaxAttribute.Uri)] string uri)
        {
            // Case-insensitive; any other scheme, or a scheme-relative '//host' form, counts as
            // relative.
            return uri.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || uri.StartsWith("https:", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Generates an absolute Uri from a base Uri and a relative one (e.g.: https://wwww.mysite.com + /some-other => https://www.mysite.come/some-other).
        /// </summary>
        /// <param name="baseUri"></param>
        /// <param name="relativeUri"></param>
        /// <returns></returns>
        public static Uri ToAbsoluteUri([StringSyntax(StringSyntaxAttribute.Uri)] string baseUri, [StringSyntax(StringSyntaxAttribute.Uri)] string relativeUri)
        {
            // Throws UriFormatException when baseUri is not a valid absolute URI.
            return new Uri(new Uri(baseUri), relativeUri);
        }

        /// <summary>
        /// Converts an absolute URI to a relative one based on a base Uri (e.g.: base: https://www.mysite.come/ -> absolute: https://www.mysite.come/something-else => something-else).
        /// </summary>
        /// <param name="baseUri"></param>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static string ToBaseRelativePath(string baseUri, string uri)
        {
            if (uri.StartsWith(baseUri, StringComparison.Ordinal))
                return uri.Substring(baseUri.Length);

            var indexOfAnyCharFromQueryOrHash = uri.AsSpan().IndexOfAny(QUERY_OR_HASH_START_CHARS);
            var uriWithoutQueryOrHash = indexOfAnyCharFromQueryOrHash < 0 ? uri.AsSpan() : uri.AsSpan()[0..indexOfAnyCharFromQueryOrHash];

            if (baseUri.EndsWith('/') && uriWithoutQueryOrHash.Equals(baseUri.AsSpan()[0..^1], StringComparison.Ordinal))
                return uri.Substring(baseUri.Length - 1);

            throw new ArgumentException($"The URI '{uri}' is not contained by the base URI '{baseUri}'.");
        }
    }
}
