/*
 * Turns the text of a route or query parameter into a typed value, with one parser per target type
 * that is built on first request and kept in a shared cache. TryGetByTargetType looks a parser up
 * or has CreateParser build it. Each parser wraps a typed TryParse call in a
 * DelegateUrlValueParser that boxes the result to object. A type with no parser is cached as null,
 * so later lookups for it fail at once.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Telvevan.Components.Services.Navigation
{
    /// <summary>
    /// Parses the text of a route or query string parameter into the type a page reads it as.
    /// Numbers and dates are read in the invariant culture.
    /// </summary>
    public abstract class UrlValueParser
    {
        /// <summary>
        /// Keyed by the type as asked, so int and int? get separate entries whose parsers behave
        /// alike; a null entry marks an unsupported type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, UrlValueParser?> PARSERS = new ConcurrentDictionary<Type, UrlValueParser?>();

        /// <summary>
        /// Returns true only with a non-null result, which DelegateUrlValueParser enforces.
        /// </summary>
        public abstract bool TryParse(ReadOnlySpan<char> value, [NotNullWhen(true)] out object? result);

        /// <summary>
        /// Finds the parser for a type: string, bool, the numeric types, Guid, DateTime, DateOnly,
        /// TimeOnly, enums (by name or number, case-insensitive) and the nullable forms of them.
        /// </summary>
        public static bool TryGetByTargetType(Type targetType, [NotNullWhen(true)] out UrlValueParser? parser)
        {
            // Under concurrent calls GetOrAdd may run CreateParser more than once for a type, but
            // it keeps only one result, and every parser built for a type behaves the same.
            parser = PARSERS.GetOrAdd(targetType, CreateParser);
            return parser != null;
        }

        private static UrlValueParser? CreateParser(Type targetType)
        {
            // A nullable type reads as its underlying type; an empty text is not a value of either.
            var type = Nullable.GetUnderlyingType(targetType) ?? targetType;

            // Enum names match case-insensitively, and a numeric text parses as the enum value
            // with that number.
            if (type.IsEnum)
                return new DelegateUrlValueParser((ReadOnlySpan<char> s, out object? r) => Enum.TryParse(type, s, true, out r));

            if (type == typeof(string))
                return new DelegateUrlValueParser((ReadOnlySpan<char> s, out object? r) => { r = s.ToString(); return true; });
            if (type == typeof(bool))
                return Create<bool>(static (ReadOnlySpan<char> s, out bool v) => bool.TryParse(s, out v));
            // NumberStyles.Integer allows surrounding white space and a leading sign but no
            // separators, so "-42" parses and "1,000" fails.
            if (type == typeof(int))
                return Create<int>(static (ReadOnlySpan<char> s, out int v) => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v));
            if (type == typeof(long))
                return Create<long>(static (ReadOnlySpan<char> s, out long v) => long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v));
            if (type == typeof(short))
                return Create<short>(static (ReadOnlySpan<char> s, out short v) => short.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v));
            if (type == typeof(byte))
                return Create<byte>(static (ReadOnlySpan<char> s, out byte v) => byte.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v));
            // NumberStyles.Number accepts thousands separators but no exponent, so "1,234.5" gives
            // 1234.5; double and float use NumberStyles.Float, which takes "1e3" but not "1,000".
            if (type == typeof(decimal))
                return Create<decimal>(static (ReadOnlySpan<char> s, out decimal v) => decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out v));
            if (type == typeof(double))
                return Create<double>(static (ReadOnlySpan<char> s, out double v) => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v));
            if (type == typeof(float))
                return Create<float>(static (ReadOnlySpan<char> s, out float v) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v));
            if (type == typeof(Guid))
                return Create<Guid>(static (ReadOnlySpan<char> s, out Guid v) => Guid.TryParse(s, out v));
            // RoundtripKind keeps the kind the text states: a trailing Z gives Utc, an offset
            // gives a Local converted time, and neither gives Unspecified.
            if (type == typeof(DateTime))
                return Create<DateTime>(static (ReadOnlySpan<char> s, out DateTime v) => DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out v));
            if (type == typeof(DateOnly))
                return Create<DateOnly>(static (ReadOnlySpan<char> s, out DateOnly v) => DateOnly.TryParse(s, CultureInfo.InvariantCulture, out v));
            if (type == typeof(TimeOnly))
                return Create<TimeOnly>(static (ReadOnlySpan<char> s, out TimeOnly v) => TimeOnly.TryParse(s, CultureInfo.InvariantCulture, out v));

            // Any other type has no parser; GetOrAdd caches this null.
            return null;
        }

        /// <summary>
        /// Named delegates carry the signature, because a Func cannot declare an out parameter.
        /// </summary>
        private delegate bool TryParseValue<T>(ReadOnlySpan<char> value, out T result);

        private delegate bool TryParseObject(ReadOnlySpan<char> value, out object? result);

        /// <summary>
        /// Boxes the value on success and sets null on failure.
        /// </summary>
        private static UrlValueParser Create<T>(TryParseValue<T> tryParse) where T : struct
        {
            return new DelegateUrlValueParser((ReadOnlySpan<char> s, out object? r) =>
            {
                var parsed = tryParse(s, out T value);
                r = parsed ? value : null;
                return parsed;
            });
        }

        private sealed class DelegateUrlValueParser : UrlValueParser
        {
            private readonly TryParseObject _tryParse;

            public DelegateUrlValueParser(TryParseObject tryParse)
            {
                _tryParse = tryParse;
            }

            public override bool TryParse(ReadOnlySpan<char> value, [NotNullWhen(true)] out object? result)
            {
                // Success with a null result still counts as failure, which keeps the NotNullWhen
                // contract of TryParse.
                return _tryParse(value, out result) && result != null;
            }
        }
    }
}
