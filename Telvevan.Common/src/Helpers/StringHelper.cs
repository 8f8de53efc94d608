/*
 * Text utilities for RFC 5987 decoding, quote, space and character-range normalization,
 * transliteration, URL slugs, trimmed joining, Levenshtein distance and score, truncation and word
 * wrapping. Several methods write into a 256-element stack buffer and rent a pooled array for
 * longer input, which they return in a finally block. Romanize transliterates characters outside
 * Basic Latin and Latin-1 Supplement and then runs Normalize on the result.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using AnyAscii;

namespace Telvevan.Common.Helpers
{
	public static partial class StringHelper
	{
		/// <summary>
		/// Each of these characters is replaced with an apostrophe by ReplaceInvalidQuotes.
		/// </summary>
		private static readonly char[] _invalidQuoteCharacters = ['’', '‘', '`'];

		/// <summary>
		/// Requires at least 8 characters drawn only from letters, digits and @$!%*#?&amp;=, with
		/// at least one lowercase letter, one uppercase letter, one digit and one of those symbols.
		/// </summary>
		[GeneratedRegex(@"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d)(?=.*[@$!%*#?&=])[A-Za-z\d@$!%*#?&=]{8,}$", RegexOptions.Compiled)]
		public static partial Regex PasswordValidatorRegex();

		/// <summary>
		/// Matches runs of characters outside the Basic Latin and Latin-1 Supplement blocks.
		/// </summary>
		[GeneratedRegex(@"[^\p{IsBasicLatin}^\p{IsLatin-1Supplement}]+", RegexOptions.Compiled)]
		public static partial Regex BasicLatinSupplementValidCharsRegex();

		[GeneratedRegex(@"\s+")]
		public static partial Regex WhitespaceRegex();

		/// <summary>
		/// Splits charset'language'data; the lazy groups stop at the first two apostrophes, e.g.
		/// "UTF-8'en'na%C3%AFve" gives charset "UTF-8", language "en" and data "na%C3%AFve".
		/// </summary>
		[GeneratedRegex("(?:(?<charset>.*?))'(?<language>.*?)?'(?<encodeddata>.*?)$")]
		private static partial Regex RFC5987EncodedStringRegex();
		/// <summary>
		/// Input without two apostrophes does not match and comes back unchanged. A match is
		/// replaced by its data, percent-decoded and read in the given charset, so the example
		/// above becomes "naïve".
		/// </summary>
		public static string RFC5987Decode(string inputString)
		{
			return RFC5987EncodedStringRegex().Replace(inputString, match =>
			{
				var characterSet = match.Groups["charset"].Value;
				var encodedData = match.Groups["encodeddata"].ValueSpan;

				// Conflicting data? Fall back to default.
				if (!IsEncodingSupported(characterSet))
				{
					characterSet = "UTF-8";
				}

				// Attempt to convert encoded data to binary data
				byte[] rented = null;
				// Decoding never yields more bytes than there are characters, so a buffer of
				// encodedData.Length is large enough.
				Span<byte> bytes = encodedData.Length <= 256
					? stackalloc byte[256]
					: rented = ArrayPool<byte>.Shared.Rent(encodedData.Length);

				try
				{
					int byteCount = DecodePercentEncoding(encodedData, bytes);

					// Intentionally throw if decoding fails.
					return Encoding.GetEncoding(characterSet).GetString(bytes[..byteCount]);
				}
				finally
				{
					if (rented != null)
					{
						ArrayPool<byte>.Shared.Return(rented);
					}
				}
			});
		}

		/// <summary>
		/// Compares the name case-insensitively against every encoding the runtime lists, scanning
		/// the list on each call.
		/// </summary>
		internal static bool IsEncodingSupported(string characterSet)
		{
			foreach (var encoding in Encoding.GetEncodings())
			{
				if (string.Equals(encoding.Name, characterSet, StringComparison.InvariantCultureIgnoreCase))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Each "%XX" becomes one byte and every other character becomes one byte, so the returned
		/// count never exceeds encodedData.Length.
		/// </summary>
		internal static int DecodePercentEncoding(ReadOnlySpan<char> encodedData, Span<byte> destination)
		{
			int count = 0;
			for (int i = 0; i < encodedData.Length; i++)
			{
				if (encodedData[i] == '%')
				{
					// Skip the percent sign and get the next two characters
					var hex = encodedData.Slice(i + 1, 2);
					i += 2;

					// Convert the two hex characters into a byte
					if (byte.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
					{
						destination[count++] = value;
					}
				}
				else
				{
					destination[count++] = (byte)encodedData[i];
				}
			}

			return count;
		}

		/// <summary>
		/// Decomposes to FormD, drops the combining marks and recomposes, so "é" becomes "e".
		/// </summary>
		public static string RemoveDiacritics(string text)
		{
			var normalizedString = text.Normalize(NormalizationForm.FormD);
			var stringBuilder = new StringBuilder(normalizedString.Length);

			foreach (var character in normalizedString)
			{
				var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(character);
				if (unicodeCategory != UnicodeCategory.NonSpacingMark)
				{
					stringBuilder.Append(character);
				}
			}

			return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
		}

		/// <summary>
		/// Makes a lowercase slug in which every run of other characters becomes one hyphen, never
		/// at the start or end. Example: "  Café Au-Lait! " becomes "cafe-au-lait". The output is
		/// never longer than the trimmed input, which is what sizes the buffer.
		/// </summary>
		public static string UrlEscapeName(string name)
		{
			var span = name.AsSpan().Trim();
			if (span.IsEmpty)
			{
				return string.Empty;
			}

			char[] rented = null;
			Span<char> buf = span.Length <= 256
				? stackalloc char[256]
				: rented = ArrayPool<char>.Shared.Rent(span.Length);
			try
			{
				int count = 0;

				foreach (char rawChar in span)
				{
					// Normalize the specific accented characters first
					var c = rawChar switch
					{
						'à' or 'á' => 'a',
						'è' or 'é' or 'É' => 'e',
						'ì' or 'í' => 'i',
						'ò' or 'ó' => 'o',
						'ù' or 'ú' => 'u',
						_ => rawChar
					};

					if (c is >= 'a' and <= 'z' or >= '0' and <= '9')
					{
						buf[count++] = c;
					}
					else if (c is >= 'A' and <= 'Z')
					{
						// Adding 32 turns an ASCII uppercase letter into its lowercase form.
						buf[count++] = (char)(c + 32);
					}
					else if (count > 0 && buf[count - 1] != '-')
					{
						buf[count++] = '-';
					}
				}

				if (count > 0 && buf[count - 1] == '-')
				{
					count--;
				}

				return count == 0 ? string.Empty : new string(buf[..count]);
			}
			finally
			{
				if (rented != null)
				{
					ArrayPool<char>.Shared.Return(rented);
				}
			}
		}

		public static string ConcatStringsWithWhitespace(params IEnumerable<string> parts)
		{
			return ConcatStringsWith(' ', parts);
		}

		/// <summary>
		/// Null or whitespace-only parts are skipped, and the others are trimmed before joining.
		/// For example (' ', " a ", null, "b") gives "a b".
		/// </summary>
		public static string ConcatStringsWith(char separator, params IEnumerable<string> parts)
		{
			var stringBuilder = new StringBuilder();

			foreach (var part in parts)
			{
				var span = part.AsSpan().Trim();
				if (!span.IsEmpty)
				{
					if (stringBuilder.Length > 0)
					{
						stringBuilder.Append(separator);
					}

					stringBuilder.Append(span);
				}
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// A non-blank primary wins, trimmed; otherwise the parts are joined with spaces.
		/// </summary>
		public static string CoalesceOrConcatWithWhitespace(string primary, params string[] parts)
		{
			return string.IsNullOrWhiteSpace(primary) ? ConcatStringsWithWhitespace(parts) : primary.Trim();
		}

		[return: NotNullIfNotNull("inputString")]
		public static string Normalize(string inputString, bool preserveNonBasicLatinSupplementChars = false)
		{
			if (string.IsNullOrEmpty(inputString))
			{
				return inputString;
			}

			inputString = ReplaceInvalidQuotes(inputString);
			inputString = ReplaceNonBreakingSpacesWithStandardSpace(inputString);

			if (!preserveNonBasicLatinSupplementChars)
			{
				return BasicLatinSupplementValidCharsRegex().Replace(inputString, string.Empty);
			}

			return inputString;
		}

		[return: NotNullIfNotNull("inputString")]
		public static string Romanize(string inputString)
		{
			if (string.IsNullOrEmpty(inputString))
			{
				return inputString;
			}

			// Only out-of-range runs are transliterated; Normalize then strips anything the
			// transliteration still left out of range.
			inputString = BasicLatinSupplementValidCharsRegex().Replace(inputString, match => match.Value.Transliterate());

			return Normalize(inputString);
		}

		/// <summary>
		/// Uses a single-row dynamic program in which cells[j] holds the distance between the
		/// current prefix of value1 and value2[..(j+1)]. Here diag walks the previous row and colD
		/// holds the value just written to its left. Example: "kitten" and "sitting" give 3, and an
		/// empty value1 gives value2.Length.
		/// </summary>
		public static int GetLevenshteinDistance(string value1, string value2)
		{
			if (value2.Length == 0)
			{
				return value1.Length;
			}

			int[] rented = null;
			Span<int> cells = value2.Length <= 256
				? stackalloc int[256]
				: rented = ArrayPool<int>.Shared.Rent(value2.Length);

			try
			{
				{
					int index = 0;
					while (index < value2.Length)
					{
						// Fills the first row with 1..n, the cost of building each prefix of
						// value2 from nothing.
						cells[index] = ++index;
					}
				}

				for (int i = 0; i < value1.Length; i++)
				{
					int diag = i;
					int colD = i;
					char ch = value1[i];

					for (int j = 0; j < value2.Length; j++)
					{
						int old = diag;
						diag = cells[j];

						if (ch != value2[j])
						{
							int min = colD;
							if (min > old) min = old;
							if (min > diag) min = diag;
							old = min + 1;
						}

						cells[j] = old;
						colD = old;
					}
				}

				return cells[value2.Length - 1];
			}
			finally
			{
				if (rented != null)
				{
					ArrayPool<int>.Shared.Return(rented);
				}
			}
		}

		/// <summary>
		/// Returns 1 minus the distance over the longer length, e.g. "kitten" and "sitting" give 1
		/// - 3/7 ≈ 0.571. Two empty inputs score 1, and exactly one empty input scores 0.
		/// </summary>
		public static float GetLevenshteinScore(string value1, string value2)
		{
			// Edge cases
			if (string.IsNullOrEmpty(value1) && string.IsNullOrEmpty(value2))
			{
				return 1f;
			}

			if (string.IsNullOrEmpty(value1) && !string.IsNullOrEmpty(value2) ||
				!string.IsNullOrEmpty(value1) && string.IsNullOrEmpty(value2))
			{
				return 0f;
			}

			var editDistance = GetLevenshteinDistance(value1, value2);

			if (editDistance == 0)
			{
				return 1f;
			}

			var length = Math.Max(value1.Length, value2.Length);

			return 1.0f - editDistance / (float)length;
		}

		/// <summary>
		/// The value is trimmed first, and the length includes the ellipsis, e.g. "Hello world" at
		/// 8 with an ellipsis gives "Hello...". If length is no more than the ellipsis length, the
		/// ellipsis is turned off so the slice length stays positive.
		/// </summary>
		public static string Truncate(this string value, int length, bool useEllipsis = false, string ellipsis = "...")
		{
			if (length <= 0)
			{
				throw new InvalidOperationException("Length must be greater than zero");
			}

			if (length <= ellipsis.Length)
			{
				useEllipsis = false;
			}

			var trimmed = value.AsSpan().Trim();

			if (trimmed.Length <= length)
			{
				// A string that is already short and has nothing to trim is returned as the same
				// instance.
				return value.Length != trimmed.Length ? trimmed.ToString() : value;
			}

			if (useEllipsis)
			{
				return string.Concat(trimmed.Slice(0, length - ellipsis.Length), ellipsis.AsSpan());
			}

			return trimmed.Slice(0, length).ToString();
		}

		public static string GetCallerInfo([CallerMemberName] string methodName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int line = 0)
		{
			return $"{methodName} - {sourceFilePath}:{line}";
		}

		/// <summary>
		/// The argument is checked here because SplitIntoWrappedLines is an iterator, and a throw
		/// inside it would be deferred until enumeration.
		/// </summary>
		public static IEnumerable<string> SplitIntoLines(this string value, int maxCharactersPerLine)
		{
			if (maxCharactersPerLine <= 0)
			{
				throw new InvalidOperationException("Max characters per line must be greater than zero");
			}

			return SplitIntoWrappedLines(value, maxCharactersPerLine);
		}

		/// <summary>
		/// Example: "the quick brown fox" at 10 yields "the quick" and "brown fox". The character
		/// at index 10 is 'b', so the line backs up to the space at index 9.
		/// </summary>
		internal static IEnumerable<string> SplitIntoWrappedLines(string value, int maxCharactersPerLine)
		{
			if (string.IsNullOrEmpty(value))
			{
				yield break;
			}

			int length = value.Length;
			int start = 0;

			while (start < length)
			{
				// Skip leading whitespace
				while (start < length && char.IsWhiteSpace(value[start]))
				{
					start++;
				}

				if (start >= length)
				{
					yield break;
				}

				int lineStart = start;
				int lineEnd = Math.Min(lineStart + maxCharactersPerLine, length);

				// If lineEnd falls in the middle of a word, back-track to the last space
				if (lineEnd < length && !char.IsWhiteSpace(value[lineEnd]))
				{
					int splitAt = -1;
					// When no whitespace is found the line is cut at maxCharactersPerLine,
					// splitting a word longer than the limit.
					for (int i = lineEnd - 1; i > lineStart; i--)
					{
						if (!char.IsWhiteSpace(value[i]))
						{
							continue;
						}

						splitAt = i;
						break;
					}

					// If we found a space, split there; otherwise, the word is longer than maxCharacters.
					lineEnd = splitAt >= 0 ? splitAt : lineEnd;
				}

				// Extract the line text and trim trailing whitespace
				int textEnd = lineEnd;
				// Trailing whitespace is trimmed; the next line's leading whitespace is skipped at
				// the top of the loop.
				while (textEnd > lineStart && char.IsWhiteSpace(value[textEnd - 1]))
				{
					textEnd--;
				}

				if (textEnd > lineStart)
				{
					yield return value[lineStart..textEnd];
				}

				// Advance to the start of the next line
				start = lineEnd;
			}
		}

		/// <summary>
		/// Returns the same instance when no quote variant occurs; otherwise one allocation copies
		/// the prefix and replaces from the first match onward.
		/// </summary>
		internal static string ReplaceInvalidQuotes(string data)
		{
			// Find the position of the first invalid character, or return original string if none exist
			int firstMatchIndex = data.AsSpan().IndexOfAny(_invalidQuoteCharacters);
			if (firstMatchIndex < 0)
			{
				return data;
			}

			// There are invalid chars: allocate once and do the rest in a single pass
			return string.Create(
				data.Length,
				(source: data, startIndex: firstMatchIndex),
				(destination, state) =>
				{
					var src = state.source.AsSpan();

					// Copy the part before the first match unchanged
					src.Slice(0, state.startIndex).CopyTo(destination);

					// Write the rest, replacing invalid chars with "'"
					var invalidChars = _invalidQuoteCharacters.AsSpan();
					for (int i = state.startIndex; i < src.Length; i++)
					{
						char c = src[i];
						destination[i] = invalidChars.Contains(c) ? '\'' : c;
					}
				});
		}

		internal static string ReplaceNonBreakingSpacesWithStandardSpace(string data)
		{
			// Only U+00A0 is replaced; other space characters are left as they are.
			return data.Replace('\u00A0', ' ');
		}
	}
}
