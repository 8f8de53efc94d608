/*
 * Builds colon-joined keys from a scope followed by parts, each passed through NormalizePart, e.g.
 * a scope, a part and a null give "<scope>:<part>:null". Strings are kebab-cased, and other
 * objects are converted to a string and then kebab-cased. PreserveKeyPart wraps a converted value
 * so it is inserted verbatim.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Telvevan.Common.Extensions;

namespace Telvevan.Common.Helpers
{
	public static class StringKeyHelper
	{
		/// <summary>
		/// A copy of the default conversion options with these three settings changed; it is used
		/// both for preserved parts and for normalized ones.
		/// </summary>
		private static readonly ObjectConversionOptions _keyPartConversionOptions = ObjectConversionOptions.Default with
		{
			BooleanConversionType = BooleanObjectConversionModeType.AsString,
			IsArrayOfSimpleValueAllowed = false,
			UseDefaultToStringConversion = true
		};

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static string CreateKey(string scope, params IEnumerable<object> parts)
		{
			// An empty parts sequence throws, but a sequence holding a null counts as one part.
			if (!parts.Any())
			{
				throw new InvalidOperationException("A key must have at least one part. Null part is allowed, empty source not.");
			}

			return string.Join(":", parts.Prepend(scope).Select(NormalizePart));
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static PreservedKeyPart PreserveKeyPart(object part)
		{
			// Wrapping the value lets NormalizePart return it as is and skip kebab-casing.
			return new PreservedKeyPart(part == null ? "null" : ObjectHelper.ConvertToString(part, _keyPartConversionOptions));
		}

		private static string NormalizePart(object part)
		{
			if (part == null)
			{
				return "null";
			}

			if (part is PreservedKeyPart preservedKeyPart)
			{
				return preservedKeyPart.Value;
			}

			if (part is string stringPart)
			{
				return stringPart.ToKebabCase();
			}

			// The converted string runs through NormalizePart again, so it is kebab-cased, or
			// becomes "null" if the conversion returned null.
			return NormalizePart(ObjectHelper.ConvertToString(part, _keyPartConversionOptions));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public readonly record struct PreservedKeyPart(string Value);
	}
}
