/*
 * Builds URIs with a serialized query string and merges two query strings into one.
 * MergeQueryStrings parses both inputs with HttpUtility into name-to-values dictionaries through
 * ToNameValueDictionary. It lets the second input's parameters replace the first's by name and
 * drops the excluded names. It then writes the result back as "?name=value&..." with URL-encoded
 * values.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Web;
using Telvevan.Common.Serialization.QueryString;

namespace Telvevan.Common.Helpers
{
	public static class QueryStringHelper
	{
		private const char QUERYSTRING_BEGIN_SEPARATOR_CHAR = '?';
		private const char QUERYSTRING_PARAMETER_SEPARATOR_CHAR = '&';

		/// <summary>
		/// A null or empty collection leaves the original URI query untouched; otherwise the query
		/// is replaced as a whole, not appended to.
		/// </summary>
		public static Uri AddQueryStringToUri(Uri uri, ICollection<KeyValuePair<string, object>> queryString)
		{
			var uriBuilder = new UriBuilder(uri);
			if (queryString != null && queryString.Count > 0)
			{
				uriBuilder.Query = QueryStringSerializer.Serialize(queryString.AsEnumerable());
			}

			return uriBuilder.Uri;
		}

		/// <summary>
		/// When only one input is non-empty it is returned as given, not re-encoded, and null comes
		/// back when both are empty. Example: first "?a=1&amp;b=2" and second "b=3&amp;c=4" give
		/// "?a=1&amp;b=3&amp;c=4".
		/// </summary>
		public static string MergeQueryStrings(string firstQueryString, string secondQueryString, List<string> exceptParams = null)
		{
			if (!string.IsNullOrEmpty(firstQueryString) && string.IsNullOrEmpty(secondQueryString))
			{
				return firstQueryString;
			}

			if (!string.IsNullOrEmpty(secondQueryString) && string.IsNullOrEmpty(firstQueryString))
			{
				return secondQueryString;
			}

			if (string.IsNullOrEmpty(firstQueryString) && string.IsNullOrEmpty(secondQueryString))
			{
				return null;
			}

			var firstQueryStringParsed = ToNameValueDictionary(HttpUtility.ParseQueryString(firstQueryString.TrimStart(QUERYSTRING_BEGIN_SEPARATOR_CHAR)));
			var secondQueryStringParsed = ToNameValueDictionary(HttpUtility.ParseQueryString(secondQueryString.TrimStart(QUERYSTRING_BEGIN_SEPARATOR_CHAR)));

			// The order slot (0 for the first input, 1 for the second) lets the later OrderBy
			// place the first input's surviving parameters ahead of the second's.
			var queryStringParams = new Dictionary<(int order, string paramName), string[]>();

			foreach (var param in secondQueryStringParsed)
			{
				if (exceptParams != null && exceptParams.Contains(param.Key))
				{
					continue;
				}

				// Removing the name from the first dictionary makes the second input's values
				// replace the first's values instead of being added to them.
				firstQueryStringParsed.Remove(param.Key);

				queryStringParams.Add((1, param.Key), param.Value);
			}

			foreach (var param in firstQueryStringParsed)
			{
				queryStringParams.Add((0, param.Key), param.Value);
			}

			var mergedQueryStringBuilder = new StringBuilder();

			foreach (var queryStringParam in queryStringParams.OrderBy(queryStringParam => queryStringParam.Key.order))
			{
				// Only the second input's excluded names were skipped above, so this check is what
				// also drops excluded names that came from the first input.
				if (exceptParams != null && exceptParams.Contains(queryStringParam.Key.paramName))
				{
					continue;
				}

				// A parameter with no values is written as a bare name without '='.
				if (queryStringParam.Value == null || queryStringParam.Value.Length == 0)
				{
					mergedQueryStringBuilder.Append(QUERYSTRING_PARAMETER_SEPARATOR_CHAR);
					mergedQueryStringBuilder.Append(queryStringParam.Key.paramName);
				}
				else
				{
					// Each value of a repeated name gets its own pair, e.g. a with ["1","2"]
					// writes "&a=1&a=2"; only the value is URL-encoded, not the name.
					foreach (var paramValue in queryStringParam.Value)
					{
						mergedQueryStringBuilder.Append(QUERYSTRING_PARAMETER_SEPARATOR_CHAR);
						mergedQueryStringBuilder.Append(queryStringParam.Key.paramName);
						mergedQueryStringBuilder.Append('=');
						mergedQueryStringBuilder.Append(HttpUtility.UrlEncode(paramValue));
					}
				}
			}

			// Empty when every parameter was excluded.
			if (mergedQueryStringBuilder.Length == 0)
			{
				return null;
			}

			// Every pair was written with a leading '&', so the first '&' is swapped for '?'.
			return mergedQueryStringBuilder.Remove(0, 1).Insert(0, QUERYSTRING_BEGIN_SEPARATOR_CHAR).ToString();
		}

		/// <summary>
		/// Null or empty keys are dropped, GetValues keeps all values of a repeated key, and
		/// entries are added in key order.
		/// </summary>
		internal static Dictionary<string, string[]> ToNameValueDictionary(NameValueCollection collection)
		{
			return collection.AllKeys
				.Where(key => !string.IsNullOrEmpty(key))
				.Select(key => new { key, value = collection.GetValues(key) })
				.OrderBy(keyValuePair => keyValuePair.key)
				.ToDictionary(keyValuePair => keyValuePair.key, keyValuePair => keyValuePair.value);
		}
	}
}
