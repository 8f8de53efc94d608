/*
 * Converts between strings and typed values for primitives, enums, date and time types and
 * one-dimensional arrays, using the invariant culture for numbers, enums and date and time types.
 * ConvertFromString picks a parser by target type after unwrapping Nullable<T> and returns null
 * for empty input. The ConvertToString overloads write formats that ConvertFromString reads back,
 * and the generic one branches on typeof(T) to avoid boxing. The Try variants wrap the throwing
 * methods and turn FormatException, InvalidCastException and OverflowException into false. Arrays
 * of simple values are joined and split on ARRAY_VALUE_SEPARATOR, and ObjectConversionOptions
 * decides boolean text, date time layout and UTC handling in both directions.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using Telvevan.Common.Extensions;

namespace Telvevan.Common.Helpers;

public static class ObjectHelper
{
  /// <summary>
  /// Only the three parse and cast exception types are caught; any other exception still reaches
  /// the caller.
  /// </summary>
  public static bool TryConvertFromString<T>(string value, out T result, ObjectConversionOptions options = default)
  {
    try
    {
      result = ConvertFromString<T>(value, options);
      return true;
    }
    catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException)
    {
      result = default!;
      return false;
    }
  }

  public static T ConvertFromString<T>(string value, ObjectConversionOptions options = default)
  {
    var convertedValue = ConvertFromString(typeof(T), value, options);

    // A null result, from empty input or an empty string target, becomes default(T), so an empty
    // string read as int gives 0.
    return convertedValue is not null
      ? CastToHelper<T>.From(convertedValue)
      : default!;
  }

  public static bool TryConvertFromString(Type toType, string value, out object result, ObjectConversionOptions options = default)
  {
    try
    {
      result = ConvertFromString(toType, value, options);
      return true;
    }
    catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException)
    {
      result = null!;
      return false;
    }
  }

  public static object ConvertFromString(Type toType, string value, ObjectConversionOptions options = default)
  {
    if (toType == typeof(string))
    {
      return !string.IsNullOrEmpty(value) ? value : null!;
    }

    // Empty input yields null for every target type, before the options or the type are looked at.
    if (string.IsNullOrEmpty(value))
    {
      return null!;
    }

    options ??= ObjectConversionOptions.Default;

    // int? is handled as int from here on; an empty value has already returned null above.
    if (IsNullableType(toType, out var nullableUnderlyingType))
    {
      toType = nullableUnderlyingType;
    }

    if (IsArrayType(toType, out var arrayUnderlyingType))
    {
      // Items are trimmed and converted one by one through this method, so "1; 2;3" into int[]
      // gives {1, 2, 3}; when arrays are not allowed the value falls through to the
      // InvalidCastException below.
      if (options.IsArrayOfSimpleValueAllowed)
      {
        var stringItems = value.Split(ARRAY_VALUE_SEPARATOR, StringSplitOptions.TrimEntries);
        var convertedArray = Array.CreateInstanceFromArrayType(toType, stringItems.Length);

        foreach (var (index, stringItem) in stringItems.Index())
        {
          convertedArray.SetValue(ConvertFromString(arrayUnderlyingType, stringItem, options), index);
        }

        return convertedArray;
      }
    }
    else
    {
      if (toType.IsEnum)
      {
        // Enums are read from their integer text only, so a member name throws FormatException.
        return Enum.ToObject(toType, int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture));
      }

      if (toType == typeof(bool))
      {
        // The text is compared, never parsed: in AsNumber mode only "1" is true, in AsString mode
        // only "true" in any letter case, and any other text gives false without an exception.
        return options.BooleanConversionType switch
        {
          BooleanObjectConversionModeType.AsNumber => string.Equals(value, "1", StringComparison.OrdinalIgnoreCase),
          _ => string.Equals(value, "true", StringComparison.OrdinalIgnoreCase),
        };
      }

      if (toType == typeof(int))
      {
        // NumberStyles.Number accepts thousands separators, so "1,234" gives 1234.
        return int.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
      }

      if (toType == typeof(long))
      {
        return long.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
      }

      if (toType == typeof(double))
      {
        return double.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
      }

      if (toType == typeof(float))
      {
        return float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
      }

      if (toType == typeof(decimal))
      {
        return decimal.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
      }

      if (toType == typeof(TimeSpan))
      {
        return TimeSpan.Parse(value, CultureInfo.InvariantCulture);
      }

      if (toType == typeof(TimeOnly))
      {
        return TimeOnly.Parse(value, CultureInfo.InvariantCulture);
      }

      if (toType == typeof(DateTime))
      {
        // DateTospaceT turns a space between date and time into the 'T' that ParseDateTime
        // requires.
        var dateTime = options.DateTimeConversionType switch
        {
          DateTimeObjectConversionModeType.AsUnixSeconds => DateTimeHelper.FromUnixTimeSeconds(Convert.ToInt64(value, CultureInfo.InvariantCulture)),
          DateTimeObjectConversionModeType.DateTospaceT => ParseDateTime(value.Replace(' ', 'T'), options.ForceUtcDateTime),
          _ => ParseDateTime(value, options.ForceUtcDateTime),
        };

        // Unspecified is relabelled as UTC before the conversion below, because ToUniversalTime
        // treats Unspecified as local time and would shift the clock.
        if (options.AssumeUtcDateTimeWhenUnspecified && dateTime.Kind == DateTimeKind.Unspecified)
          dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);

        if (options.ForceUtcDateTime && dateTime.Kind != DateTimeKind.Utc)
          dateTime = dateTime.ToUniversalTime();

        return dateTime;
      }

      if (toType == typeof(DateOnly))
      {
        return DateOnly.ParseExact(value, DATE_ONLY_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None);
      }
    }

    // Reached for unsupported types and for arrays when IsArrayOfSimpleValueAllowed is false.
    throw new InvalidCastException($"No conversion available from 'string' to '{toType.Name}' for value '{value}'");
  }

  public static string ConvertToString(object value, ObjectConversionOptions options = default)
  {
    if (value is null)
    {
      return null!;
    }

    options ??= ObjectConversionOptions.Default;

    // Strings that are empty or only whitespace come back as null.
    if (value is string toStringTypedValue)
    {
      return !string.IsNullOrWhiteSpace(toStringTypedValue) ? toStringTypedValue : null!;
    }

    if (value is Enum)
    {
      // Enums are written as their number, matching the integer parsing in ConvertFromString.
      return Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture);
    }

    if (value is bool boolean)
    {
      return FormatBoolean(boolean, options);
    }

    // The date and time checks run before the IFormattable branch because these types also
    // implement IFormattable and would otherwise get their default format.
    if (value is TimeOnly timeOnly)
    {
      return FormatTimeOnly(timeOnly);
    }

    if (value is TimeSpan timeSpan)
    {
      return FormatTimeSpan(timeSpan);
    }

    if (value is DateOnly dateOnly)
    {
      return FormatDateOnly(dateOnly);
    }

    if (value is DateTime dateTime)
    {
      return FormatDateTime(dateTime, options);
    }

    if (value is IFormattable formattable)
    {
      // "R" keeps the digits needed to round-trip a double or float; other numbers use their
      // default invariant format, so 1.50m stays "1.50".
      return value is double or float
        ? formattable.ToString("R", CultureInfo.InvariantCulture)
        : formattable.ToString(null, CultureInfo.InvariantCulture);
    }

    if (value is Array)
    {
      if (options.IsArrayOfSimpleValueAllowed)
      {
        if (value is System.Collections.IEnumerable enumerableArray)
        {
          StringBuilder builder = new();

          // Each element goes back through this method with the same options and is separated by
          // ARRAY_VALUE_SEPARATOR, the separator ConvertFromString splits on.
          foreach (var subValue in enumerableArray)
          {
            if (builder.Length > 0)
              builder.Append(ARRAY_VALUE_SEPARATOR);

            builder.Append(ConvertToString(subValue!, options));
          }

          return builder.ToString();
        }
      }
    }
    else if (options.UseDefaultToStringConversion)
    {
      // Only non-array values fall back to plain ToString, and only when the options allow it.
      return value.ToString()!;
    }

    throw new InvalidCastException($"No conversion available from '{value.GetType()}' to 'string'");
  }

  public static string ConvertToString<T>(T value, ObjectConversionOptions options = default)
  {
    options ??= ObjectConversionOptions.Default;

    // Each typeof(T) test is a constant per instantiation, and Unsafe.As only reinterprets value
    // after that test has proven the type matches, so value types are formatted without boxing.
    if (typeof(T) == typeof(string))
    {
      var toStringTypedValue = Unsafe.As<T, string>(ref value);

      return !string.IsNullOrWhiteSpace(toStringTypedValue) ? toStringTypedValue : null!;
    }

    if (typeof(T) == typeof(bool))
    {
      bool boolean = Unsafe.As<T, bool>(ref value);

      return options.BooleanConversionType switch
      {
        BooleanObjectConversionModeType.AsString => boolean ? "true" : "false",
        _ => boolean ? "1" : "0",
      };
    }

    // Nullable branches return null for a missing value and otherwise share the formatting of the
    // non-nullable type.
    if (typeof(T) == typeof(bool?))
    {
      bool? boolean = Unsafe.As<T, bool?>(ref value);

      return boolean is not null ? FormatBoolean(boolean.GetValueOrDefault(), options) : null!;
    }

    if (typeof(T) == typeof(int))
    {
      return Unsafe.As<T, int>(ref value).ToString(CultureInfo.InvariantCulture);
    }

    if (typeof(T) == typeof(int?))
    {
      int? integer = Unsafe.As<T, int?>(ref value);
      return integer is not null ? integer.GetValueOrDefault().ToString(CultureInfo.InvariantCulture) : null!;
    }

    if (typeof(T) == typeof(long))
    {
      return Unsafe.As<T, long>(ref value).ToString(CultureInfo.InvariantCulture);
    }

    if (typeof(T) == typeof(long?))
    {
      long? longInteger = Unsafe.As<T, long?>(ref value);
      return longInteger is not null ? longInteger.GetValueOrDefault().ToString(CultureInfo.InvariantCulture) : null!;
    }

    if (typeof(T) == typeof(double))
    {
      return Unsafe.As<T, double>(ref value).ToString("R", CultureInfo.InvariantCulture);
    }

    if (typeof(T) == typeof(double?))
    {
      double? doubleNumber = Unsafe.As<T, double?>(ref value);
      return doubleNumber is not null ? doubleNumber.GetValueOrDefault().ToString("R", CultureInfo.InvariantCulture) : null!;
    }

    if (typeof(T) == typeof(float))
    {
      return Unsafe.As<T, float>(ref value).ToString("R", CultureInfo.InvariantCulture);
    }

    if (typeof(T) == typeof(float?))
    {
      float? floatNumber = Unsafe.As<T, float?>(ref value);
      return floatNumber is not null ? floatNumber.GetValueOrDefault().ToString("R", CultureInfo.InvariantCulture) : null!;
    }

    if (typeof(T) == typeof(decimal))
    {
      return Unsafe.As<T, decimal>(ref value).ToString((string?)null, CultureInfo.InvariantCulture);
    }

    if (typeof(T) == typeof(decimal?))
    {
      decimal? number = Unsafe.As<T, decimal?>(ref value);
      return number is not null ? number.GetValueOrDefault().ToString((string?)null, CultureInfo.InvariantCulture) : null!;
    }

    if (typeof(T) == typeof(DateTime))
    {
      return FormatDateTime(Unsafe.As<T, DateTime>(ref value), options);
    }

    if (typeof(T) == typeof(DateTime?))
    {
      DateTime? dateTime = Unsafe.As<T, DateTime?>(ref value);
      return dateTime is not null ? FormatDateTime(dateTime.GetValueOrDefault(), options) : null!;
    }

    if (typeof(T) == typeof(DateOnly))
    {
      return FormatDateOnly(Unsafe.As<T, DateOnly>(ref value));
    }

    if (typeof(T) == typeof(DateOnly?))
    {
      DateOnly? dateOnly = Unsafe.As<T, DateOnly?>(ref value);
      return dateOnly is not null ? FormatDateOnly(dateOnly.GetValueOrDefault()) : null!;
    }

    if (typeof(T) == typeof(TimeSpan))
    {
      return FormatTimeSpan(Unsafe.As<T, TimeSpan>(ref value));
    }

    if (typeof(T) == typeof(TimeSpan?))
    {
      TimeSpan? timeSpan = Unsafe.As<T, TimeSpan?>(ref value);
      return timeSpan is not null ? FormatTimeSpan(timeSpan.GetValueOrDefault()) : null!;
    }

    if (typeof(T) == typeof(TimeOnly))
    {
      return FormatTimeOnly(Unsafe.As<T, TimeOnly>(ref value));
    }

    if (typeof(T) == typeof(TimeOnly?))
    {
      TimeOnly? timeOnly = Unsafe.As<T, TimeOnly?>(ref value);
      return timeOnly is not null ? FormatTimeOnly(timeOnly.GetValueOrDefault()) : null!;
    }

    // Only enums backed by int are read in place; enums with other underlying types go through the
    // object overload below.
    if (typeof(T).IsEnum && Type.GetTypeCode(typeof(T)) == TypeCode.Int32)
    {
      return Unsafe.As<T, int>(ref value).ToString(CultureInfo.InvariantCulture);
    }

    // Any remaining type is boxed and handed to the object overload; a null value gives null.
    return value is not null ? ConvertToString((object)value, options) : null!;
  }

  public static bool IsNullableOrReferenceType(Type type)
  {
    if (type is null)
      return false;

    if (IsNullableType(type, out _))
      return true;

    return !type.IsValueType;
  }

  public static bool IsNullableType(Type type, [NotNullWhen(true)] out Type underlyingType)
  {
    underlyingType = null!;

    if (type is null)
      return false;

    if (Nullable.GetUnderlyingType(type) is not null)
    {
      underlyingType = Nullable.GetUnderlyingType(type)!;
      return true;
    }

    return false;
  }

  public static bool IsClassType(Type typeToCheck)
  {
    // Arrays and other classes count, string does not.
    return typeToCheck is not null && typeToCheck != typeof(string) && typeToCheck.IsClass;
  }

  public static bool IsEnumType(Type typeToCheck)
  {
    // Also true for Nullable<T> of an enum, checked by recursion on the underlying type.
    return typeToCheck is not null && (typeToCheck.IsEnum || (IsNullableType(typeToCheck, out var nullableArgumentType) && IsEnumType(nullableArgumentType)));
  }

  public static bool IsArrayType(Type typeToCheck, [NotNullWhen(true)] out Type itemType)
  {
    itemType = null!;

    if (typeToCheck is null)
      return false;

    if (typeToCheck.IsArray && typeToCheck.GetElementType() is not null)
    {
      itemType = typeToCheck.GetElementType()!;
      return true;
    }

    return false;
  }

  public static bool IsCollectionType(Type typeToCheck, [NotNullWhen(true)] out Type genericType, [NotNullWhen(true)] out Type itemType)
  {
    genericType = null!;
    itemType = null!;

    if (typeToCheck is null)
      return false;

    if (typeToCheck.IsGenericType)
    {
      genericType = typeToCheck.GetGenericTypeDefinition();

      // Only the exact List<> and HashSet<> definitions match; other generic types such as
      // Dictionary<,> return false with genericType reset to null.
      if (genericType == typeof(List<>) || genericType == typeof(HashSet<>))
      {
        itemType = typeToCheck.GenericTypeArguments[0];
        return true;
      }
    }

    genericType = null!;
    return false;
  }

  private static DateTime ParseDateTime(string value, bool forceUtc)
  {
    // Only text made of digits and -+:.TZ, no longer than DATE_TIME_MAX_LENGTH, is tried, so
    // lower-case letters, spaces or longer input go straight to FormatException.
    if (value.Length <= DATE_TIME_MAX_LENGTH && !value.AsSpan().ContainsAnyExcept(DATE_TIME_CHARS))
    {
      // Two extra bytes hold the quotes that turn the text into a JSON string token, letting
      // Utf8JsonReader apply its ISO 8601 date parsing; the character filter keeps ASCII encoding
      // at one byte per char, so the text always fits.
      Span<byte> stackDateTimeBuffer = stackalloc byte[DATE_TIME_MAX_LENGTH + 2];
      stackDateTimeBuffer[0] = (byte)'"';

      var writtenBytes = Encoding.ASCII.GetBytes(value.AsSpan(), stackDateTimeBuffer[1..]);

      stackDateTimeBuffer[writtenBytes + 1] = (byte)'"';

      Utf8JsonReader reader = new(stackDateTimeBuffer[..(writtenBytes + 2)]);
      reader.Read();

      // Text ending in Z yields UTC, text without an offset yields Unspecified, and text with an
      // offset is reported as Local.
      if (reader.TryGetDateTime(out DateTime dateTime))
      {
        // Re-reading as DateTimeOffset gives the UTC instant straight from the parsed offset
        // instead of going through local time.
        if (forceUtc && dateTime.Kind == DateTimeKind.Local)
          return reader.GetDateTimeOffset().UtcDateTime;

        return dateTime;
      }
    }

    throw new FormatException($"The value '{value}' is not a valid ISO 8601 date time");
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private static string FormatBoolean(bool value, ObjectConversionOptions options)
  {
    return options.BooleanConversionType switch
    {
      BooleanObjectConversionModeType.AsString => value ? "true" : "false",
      _ => value ? "1" : "0",
    };
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private static string FormatDateTime(DateTime value, ObjectConversionOptions options)
  {
    // Mirrors the UTC steps of ConvertFromString so a value written and read with the same options
    // keeps its kind.
    if (options.AssumeUtcDateTimeWhenUnspecified && value.Kind == DateTimeKind.Unspecified)
      value = DateTime.SpecifyKind(value, DateTimeKind.Utc);

    if (options.ForceUtcDateTime && value.Kind != DateTimeKind.Utc)
      value = value.ToUniversalTime();

    return options.DateTimeConversionType switch
    {
      DateTimeObjectConversionModeType.AsUnixSeconds => DateTimeHelper.ToUnixTimeSeconds(value).ToString(CultureInfo.InvariantCulture),
      DateTimeObjectConversionModeType.DateTospaceT => value.ToStringISO8601().Replace('T', ' '),
      _ => value.ToStringISO8601(),
    };
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private static string FormatDateOnly(DateOnly value)
  {
    return value.ToString(DATE_ONLY_FORMAT, CultureInfo.InvariantCulture);
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private static string FormatTimeSpan(TimeSpan value)
  {
    // The constant "c" format, so one day and two hours gives "1.02:00:00".
    return value.ToString("c", CultureInfo.InvariantCulture);
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private static string FormatTimeOnly(TimeOnly value)
  {
    // Seconds precision only: 08:15:30.5 is written as "08:15:30".
    return value.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
  }

  private const char ARRAY_VALUE_SEPARATOR = ';';
  private const string DATE_ONLY_FORMAT = "yyyy-MM-dd";
  /// <summary>
  /// Sizes the stack buffer in ParseDateTime.
  /// </summary>
  private const int DATE_TIME_MAX_LENGTH = 42;
  private static readonly SearchValues<char> DATE_TIME_CHARS = SearchValues.Create("0123456789-+:.TZ");
}
