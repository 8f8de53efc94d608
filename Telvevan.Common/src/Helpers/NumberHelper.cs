/*
 * Wraps the built-in numeric types and their nullable forms behind one generic API, so code
 * written against T can read limits, do arithmetic and parse text without knowing the concrete
 * type. The constructor looks at typeof(T) once and picks matching limit values plus one add,
 * subtract, multiply, divide and parse delegate from the static tables at the bottom. The public
 * methods only cast the stored delegate back to the T-shaped delegate type and invoke it. Byte,
 * short, int, long, float, double and decimal are handled; any other T makes the constructor
 * throw. Instance gives a shared ready-made helper per T.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Telvevan.Common.Helpers;

/// <summary>
/// Static members belong to each closed generic type, so NumberHelper&lt;int&gt; and
/// NumberHelper&lt;int?&gt; each get their own Instance and their own copy of the delegate tables.
/// </summary>
public class NumberHelper<T>
{
    /// <summary>
    /// For a nullable T these fields still hold real values, such as byte.MinValue boxed as byte?,
    /// never null. For float and double the minimum is the most negative finite value, not the
    /// smallest positive one.
    /// </summary>
    [NotNull]
    public readonly T MinValue;
    [NotNull]
    public readonly T MaxValue;
    /// <summary>
    /// Holds the value one in the exact underlying type. The literals in the constructor are typed
    /// to match, because unboxing only succeeds to the same type.
    /// </summary>
    [NotNull]
    public readonly T UnitValue;
    
    /// <summary>
    /// Set to 2 for float, double and decimal (and their nullable forms). It is left at 0 for the
    /// integer types, which never assign it.
    /// </summary>
    public readonly int DefaultDecimalsCountForString;
    
    /// <summary>
    /// These fields are typed as plain Delegate because each branch assigns a delegate over a
    /// concrete type, such as NumberOperation&lt;byte&gt;, that does not convert to
    /// NumberOperation&lt;T&gt; at compile time. The public methods cast them back to the T form,
    /// and that cast succeeds because the branch was chosen by T.
    /// </summary>
    private readonly Delegate _addDelegate;
    private readonly Delegate _subtractDelegate;
    private readonly Delegate _multiplyDelegate;
    private readonly Delegate _divideDelegate;
    private readonly Delegate _parseDelegate;
    
    public NumberHelper()
    {
        var type = typeof(T);

        // Both the plain type and its Nullable form share the limit values. Only the delegates
        // differ, so a null operand can flow through the lifted operators.
        if (type == typeof(byte) || type == typeof(byte?))
        {
            // The round trip through object is needed to turn a concrete value into the generic T.
            // For T = byte? the boxed byte unboxes into a Nullable<byte> holding that value.
            MinValue = (T)(object)byte.MinValue;
            MaxValue = (T)(object)byte.MaxValue;
            UnitValue = (T)(object)(byte)1;

            if (type == typeof(byte?))
            {
                _addDelegate = AddNullableByte;
                _subtractDelegate = SubtractNullableByte;
                _multiplyDelegate = MultiplyNullableByte;
                _divideDelegate = DivideNullableByte;
                _parseDelegate = TryParseNullableByte;
            }
            else
            {
                _addDelegate = AddByte;
                _subtractDelegate = SubtractByte;
                _multiplyDelegate = MultiplyByte;
                _divideDelegate = DivideByte;
                _parseDelegate = TryParseByte;
            }
            
            // Returning here keeps control from reaching the throw at the end of the constructor,
            // which only runs when no branch matched.
            return;
        }

        if (type == typeof(short) || type == typeof(short?))
        {
            MinValue = (T)(object)short.MinValue;
            MaxValue = (T)(object)short.MaxValue;
            UnitValue = (T)(object)(short)1;

            if (type == typeof(short?))
            {
                _addDelegate = AddNullableShort;
                _subtractDelegate = SubtractNullableShort;
                _multiplyDelegate = MultiplyNullableShort;
                _divideDelegate = DivideNullableShort;
                _parseDelegate = TryParseNullableShort;
            }
            else
            {
                _addDelegate = AddShort;
                _subtractDelegate = SubtractShort;
                _multiplyDelegate = MultiplyShort;
                _divideDelegate = DivideShort;
                _parseDelegate = TryParseShort;                
            }

            return;
        }
        
        if (type == typeof(int) || type == typeof(int?))
        {
            MinValue = (T)(object)int.MinValue;
            MaxValue = (T)(object)int.MaxValue;
            UnitValue = (T)(object)1;

            if (type == typeof(int?))
            {
                _addDelegate = AddNullableInt;
                _subtractDelegate = SubtractNullableInt;
                _multiplyDelegate = MultiplyNullableInt;
                _divideDelegate = DivideNullableInt;
                _parseDelegate = TryParseNullableInt;
            }
            else
            {
                _addDelegate = AddInt;
                _subtractDelegate = SubtractInt;
                _multiplyDelegate = MultiplyInt;
                _divideDelegate = DivideInt;
                _parseDelegate = TryParseInt;
            }

            return;
        }
        
        if (type == typeof(long) || type == typeof(long?))
        {
            MinValue = (T)(object)long.MinValue;
            MaxValue = (T)(object)long.MaxValue;
            // The L suffix matters: a boxed int 1 cannot be unboxed to long, so plain 1 here would
            // throw InvalidCastException.
            UnitValue = (T)(object)1L;

            if (type == typeof(long?))
            {
                _addDelegate = AddNullableLong;
                _subtractDelegate = SubtractNullableLong;
                _multiplyDelegate = MultiplyNullableLong;
                _divideDelegate = DivideNullableLong;
                _parseDelegate = TryParseNullableLong;
            }
            else
            {
                _addDelegate = AddLong;
                _subtractDelegate = SubtractLong;
                _multiplyDelegate = MultiplyLong;
                _divideDelegate = DivideLong;
                _parseDelegate = TryParseLong;
            }

            return;
        }
        
        if (type == typeof(float) || type == typeof(float?))
        {
            MinValue = (T)(object)float.MinValue;
            MaxValue = (T)(object)float.MaxValue;
            UnitValue = (T)(object)1f;
            // Only the floating and decimal branches set a decimals count, so integer types keep
            // the default 0.
            DefaultDecimalsCountForString = 2;
            
            if (type == typeof(float?))
            {
                _addDelegate = AddNullableFloat;
                _subtractDelegate = SubtractNullableFloat;
                _multiplyDelegate = MultiplyNullableFloat;
                _divideDelegate = DivideNullableFloat;
                _parseDelegate = TryParseNullableFloat;
            }
            else
            {
                _addDelegate = AddFloat;
                _subtractDelegate = SubtractFloat;
                _multiplyDelegate = MultiplyFloat;
                _divideDelegate = DivideFloat;
                _parseDelegate = TryParseFloat;
            }

            return;
        }
        
        if (type == typeof(double) || type == typeof(double?))
        {
            MinValue = (T)(object)double.MinValue;
            MaxValue = (T)(object)double.MaxValue;
            UnitValue = (T)(object)1d;
            DefaultDecimalsCountForString = 2;
            
            if (type == typeof(double?))
            {
                _addDelegate = AddNullableDouble;
                _subtractDelegate = SubtractNullableDouble;
                _multiplyDelegate = MultiplyNullableDouble;
                _divideDelegate = DivideNullableDouble;
                _parseDelegate = TryParseNullableDouble;
            }
            else
            {
                _addDelegate = AddDouble;
                _subtractDelegate = SubtractDouble;
                _multiplyDelegate = MultiplyDouble;
                _divideDelegate = DivideDouble;
                _parseDelegate = TryParseDouble;
            }

            return;
        }
        
        if (type == typeof(decimal) || type == typeof(decimal?))
        {
            MinValue = (T)(object)decimal.MinValue;
            MaxValue = (T)(object)decimal.MaxValue;
            UnitValue = (T)(object)decimal.One;
            DefaultDecimalsCountForString = 2;
            
            if (type == typeof(decimal?))
            {
                _addDelegate = AddNullableDecimal;
                _subtractDelegate = SubtractNullableDecimal;
                _multiplyDelegate = MultiplyNullableDecimal;
                _divideDelegate = DivideNullableDecimal;
                _parseDelegate = TryParseNullableDecimal;
            }
            else
            {
                _addDelegate = AddDecimal;
                _subtractDelegate = SubtractDecimal;
                _multiplyDelegate = MultiplyDecimal;
                _divideDelegate = DivideDecimal;
                _parseDelegate = TryParseDecimal;
            }

            return;
        }
        
        // Reached for every type not tested above, for example uint, sbyte, ulong or string.
        // Because Instance is built during static initialization, touching
        // NumberHelper<T>.Instance for such a T fails as well.
        throw new NotImplementedException($"Specified number type '{type}' not handled.");
    }

    /// <summary>
    /// Any exception thrown by the operator inside the delegate, such as integer division by zero,
    /// passes straight through these wrappers.
    /// </summary>
    public T Add(T a, T b) => ((NumberOperation<T>)_addDelegate)(a, b);
    public T Subtract(T a, T b) => ((NumberOperation<T>)_subtractDelegate)(a, b);
    public T Multiply(T a, T b) => ((NumberOperation<T>)_multiplyDelegate)(a, b);
    /// <summary>
    /// Integer division truncates toward zero, so 7 / 2 gives 3 and -7 / 2 gives -3. A zero divisor
    /// throws DivideByZeroException for the integer types and decimal, while float and double yield
    /// infinity or NaN.
    /// </summary>
    public T Divide(T a, T b) => ((NumberOperation<T>)_divideDelegate)(a, b);

    /// <summary>
    /// On success, value holds the parsed number. On failure it is 0 for plain types and null for
    /// nullable ones, as set by the Core methods below.
    /// </summary>
    public bool TryParse(string text, [NotNullWhen(true)] out T? value, IFormatProvider? formatProvider = null) => ((NumberParser<T>)_parseDelegate)(text, out value, formatProvider);

    /// <summary>
    /// The range is 0 to 255. Text such as "256" or "-1" parses as a number but is out of range, so
    /// byte.TryParse fails and false is returned.
    /// </summary>
    private static bool TryParseByteCore(string text, out byte value, IFormatProvider? formatProvider)
    {
        // Null is caught here too, even though the parameter is not declared nullable.
        // Whitespace-only text is not caught here and is left to TryParse to reject.
        if (string.IsNullOrEmpty(text))
        {
            value = 0;
            return false;
        }

        // NumberStyles.Number allows surrounding whitespace, a leading or trailing sign, a decimal
        // point and group separators, but no exponent. With the invariant default, "1,234"
        // succeeds as 1234, while "1e3" fails.
        if (!byte.TryParse(text, NumberStyles.Number, formatProvider ?? CultureInfo.InvariantCulture, out var v))
        {
            value = 0;
            return false;
        }

        value = v;
        return true;
    }
    
    /// <summary>
    /// This wrapper lets the nullable parser report failure with null rather than 0, matching the
    /// NotNullWhen(true) contract.
    /// </summary>
    private static bool TryParseNullableByteCore(string text, [NotNullWhen(true)] out byte? value, IFormatProvider? culture)
    {
        if (!TryParseByteCore(text, out var v, culture))
        {
            value = null;
            return false;
        }

        value = v;
        return true;
    }
    
    /// <summary>
    /// Same steps as the byte parser, with the range -32768 to 32767.
    /// </summary>
    private static bool TryParseShortCore(string text, out short value, IFormatProvider? formatProvider)
    {
        if (string.IsNullOrEmpty(text))
        {
            value = 0;
            return false;
        }

        if (!short.TryParse(text, NumberStyles.Number, formatProvider ?? CultureInfo.InvariantCulture, out var v))
        {
            value = 0;
            return false;
        }

        value = v;
        return true;
    }
    
    private static bool TryParseNullableShortCore(string text, [NotNullWhen(true)] out short? value, IFormatProvider? formatProvider)
    {
        if (!TryParseShortCore(text, out var v, formatProvider))
        {
            value = null;
            return false;
        }

        value = v;
        return true;
    }

    /// <summary>
    /// Same steps as the byte parser, over the full int range. Text outside that range, such as
    /// "3000000000", fails rather than wrapping.
    /// </summary>
    private static bool TryParseIntCore(string text, out int value, IFormatProvider? formatProvider)
    {
        if (string.IsNullOrEmpty(text))
        {
            value = 0;
            return false;
        }

        if (!int.TryParse(text, NumberStyles.Number, formatProvider ?? CultureInfo.InvariantCulture, out var v))
        {
            value = 0;
            return false;
        }

        value = v;
        return true;
    }
    
    private static bool TryParseNullableIntCore(string text, [NotNullWhen(true)] out int? value, IFormatProvider? formatProvider)
    {
        if (!TryParseIntCore(text, out var v, formatProvider))
        {
            value = null;
            return false;
        }

        value = v;
        return true;
    }

    /// <summary>
    /// Same steps as the byte parser, over the long range.
    /// </summary>
    private static bool TryParseLongCore(string text, out long value, IFormatProvider? formatProvider)
    {
        if (string.IsNullOrEmpty(text))
        {
            value = 0;
            return false;
        }

        if (!long.TryParse(text, NumberStyles.Number, formatProvider ?? CultureInfo.InvariantCulture, out var v))
        {
            value = 0;
            return false;
        }

        value = v;
        return true;
    }
    
    private static bool TryParseNullableLongCore(string text, [NotNullWhen(true)] out long? value, IFormatProvider? formatProvider)
    {
        if (!TryParseLongCore(text, out var v, formatProvider))
        {
            value = null;
            return false;
        }

        value = v;
        return true;
    }

    private static bool TryParseFloatCore(string text, out float value, IFormatProvider? formatProvider)
    {
        if (string.IsNullOrEmpty(text))
        {
            value = 0;
            return false;
        }

        if (!float.TryParse(text, NumberStyles.Number, formatProvider ?? CultureInfo.InvariantCulture, out var v))
        {
            value = 0;
            return false;
        }

        // Rejects results that are not finite, such as a value whose digits exceed float's range.
        // Only finite floats are ever returned as a success.
        if (float.IsInfinity(v) || float.IsNaN(v))
        {
            value = 0;
            return false;
        }
        
        value = v;
        return true;
    }

    /// <summary>
    /// Wraps the float parser so a failure yields null rather than 0.
    /// </summary>
    private static bool TryParseNullableFloatCore(string text, [NotNullWhen(true)] out float? value, IFormatProvider? formatProvider)
    {
        if (!TryParseFloatCore(text, out var v, formatProvider))
        {
            value = null;
            return false;
        }

        value = v;
        return true;
    }
    
    private static bool TryParseDoubleCore(string text, out double value, IFormatProvider? formatProvider)
    {
        if (string.IsNullOrEmpty(text))
        {
            value = 0;
            return false;
        }

        if (!double.TryParse(text, NumberStyles.Number, formatProvider ?? CultureInfo.InvariantCulture, out var v))
        {
            value = 0;
            return false;
        }

        // Same finiteness rule as the float parser, applied to double.
        if (double.IsInfinity(v) || double.IsNaN(v))
        {
            value = 0;
            return false;
        }
        
        value = v;
        return true;
    }

    private static bool TryParseNullableDoubleCore(string text, [NotNullWhen(true)] out double? value, IFormatProvider? formatProvider)
    {
        if (!TryParseDoubleCore(text, out var v, formatProvider))
        {
            value = null;
            return false;
        }

        value = v;
        return true;
    }
    
    /// <summary>
    /// No infinity or NaN check is needed because decimal has neither. Text beyond decimal's range
    /// simply makes decimal.TryParse fail.
    /// </summary>
    private static bool TryParseDecimalCore(string text, out decimal value, IFormatProvider? formatProvider)
    {
        if (string.IsNullOrEmpty(text))
        {
            value = 0;
            return false;
        }

        if (!decimal.TryParse(text, NumberStyles.Number, formatProvider ?? CultureInfo.InvariantCulture, out var v))
        {
            value = 0;
            return false;
        }
        
        value = v;
        return true;
    }

    /// <summary>
    /// Wraps the decimal parser so a failure yields null rather than 0.
    /// </summary>
    private static bool TryParseNullableDecimalCore(string text, [NotNullWhen(true)] out decimal? value, IFormatProvider? formatProvider)
    {
        if (!TryParseDecimalCore(text, out var v, formatProvider))
        {
            value = null;
            return false;
        }

        value = v;
        return true;
    }

    /// <summary>
    /// Byte and short operands are widened to int before the operator runs, so the cast back is
    /// required. In the default unchecked context it wraps: 200 + 100 = 300 becomes 300 - 256 = 44.
    /// </summary>
    private static readonly NumberOperation<byte> AddByte = (a, b) => (byte)(a + b);
    private static readonly NumberOperation<byte?> AddNullableByte = (a, b) => (byte?)(a + b);
    private static readonly NumberOperation<short> AddShort = (a, b) => (short)(a + b);
    private static readonly NumberOperation<short?> AddNullableShort = (a, b) => (short?)(a + b);
    private static readonly NumberOperation<int> AddInt = (a, b) => a + b;
    /// <summary>
    /// The lifted operators return null when either operand is null, so 5 + null gives null rather
    /// than 5 or an exception.
    /// </summary>
    private static readonly NumberOperation<int?> AddNullableInt = (a, b) => a + b;
    /// <summary>
    /// Long addition past long.MaxValue wraps to negative values in an unchecked context, the same
    /// way as int.
    /// </summary>
    private static readonly NumberOperation<long> AddLong = (a, b) => a + b;
    private static readonly NumberOperation<long?> AddNullableLong = (a, b) => a + b;
    /// <summary>
    /// Float addition past float.MaxValue gives positive infinity rather than wrapping.
    /// </summary>
    private static readonly NumberOperation<float> AddFloat = (a, b) => a + b;
    private static readonly NumberOperation<float?> AddNullableFloat = (a, b) => a + b;
    private static readonly NumberOperation<double> AddDouble = (a, b) => a + b;
    private static readonly NumberOperation<double?> AddNullableDouble = (a, b) => a + b;
    private static readonly NumberOperation<decimal> AddDecimal = (a, b) => a + b;
    private static readonly NumberOperation<decimal?> AddNullableDecimal = (a, b) => a + b;
    
    /// <summary>
    /// Subtraction on byte wraps below zero: 5 - 10 = -5 as an int, and the cast gives 251.
    /// </summary>
    private static readonly NumberOperation<byte> SubtractByte = (a, b) => (byte)(a - b);
    private static readonly NumberOperation<byte?> SubtractNullableByte = (a, b) => (byte?)(a - b);
    /// <summary>
    /// For short, -32768 - 1 = -32769 as an int, which the cast wraps to 32767.
    /// </summary>
    private static readonly NumberOperation<short> SubtractShort = (a, b) => (short)(a - b);
    private static readonly NumberOperation<short?> SubtractNullableShort = (a, b) => (short?)(a - b);
    private static readonly NumberOperation<int> SubtractInt = (a, b) => a - b;
    private static readonly NumberOperation<int?> SubtractNullableInt = (a, b) => a - b;
    private static readonly NumberOperation<long> SubtractLong = (a, b) => a - b;
    private static readonly NumberOperation<long?> SubtractNullableLong = (a, b) => a - b;
    private static readonly NumberOperation<float> SubtractFloat = (a, b) => a - b;
    private static readonly NumberOperation<float?> SubtractNullableFloat = (a, b) => a - b;
    private static readonly NumberOperation<double> SubtractDouble = (a, b) => a - b;
    private static readonly NumberOperation<double?> SubtractNullableDouble = (a, b) => a - b;
    private static readonly NumberOperation<decimal> SubtractDecimal = (a, b) => a - b;
    private static readonly NumberOperation<decimal?> SubtractNullableDecimal = (a, b) => a - b;
    
    /// <summary>
    /// Products of small types can exceed the range even for modest inputs: 16 * 16 = 256 casts
    /// back to byte 0.
    /// </summary>
    private static readonly NumberOperation<byte> MultiplyByte = (a, b) => (byte)(a * b);
    private static readonly NumberOperation<byte?> MultiplyNullableByte = (a, b) => (byte?)(a * b);
    private static readonly NumberOperation<short> MultiplyShort = (a, b) => (short)(a * b);
    private static readonly NumberOperation<short?> MultiplyNullableShort = (a, b) => (short?)(a * b);
    /// <summary>
    /// Int and long products are not widened, so an overflowing product wraps directly in the
    /// default unchecked context.
    /// </summary>
    private static readonly NumberOperation<int> MultiplyInt = (a, b) => a * b;
    private static readonly NumberOperation<int?> MultiplyNullableInt = (a, b) => a * b;
    private static readonly NumberOperation<long> MultiplyLong = (a, b) => a * b;
    private static readonly NumberOperation<long?> MultiplyNullableLong = (a, b) => a * b;
    private static readonly NumberOperation<float> MultiplyFloat = (a, b) => a * b;
    private static readonly NumberOperation<float?> MultiplyNullableFloat = (a, b) => a * b;
    private static readonly NumberOperation<double> MultiplyDouble = (a, b) => a * b;
    private static readonly NumberOperation<double?> MultiplyNullableDouble = (a, b) => a * b;
    /// <summary>
    /// Decimal has no wrapping; a product beyond decimal's range throws OverflowException.
    /// </summary>
    private static readonly NumberOperation<decimal> MultiplyDecimal = (a, b) => a * b;
    private static readonly NumberOperation<decimal?> MultiplyNullableDecimal = (a, b) => a * b;
    
    /// <summary>
    /// The int result of a byte quotient always fits back into a byte, so this cast never wraps.
    /// </summary>
    private static readonly NumberOperation<byte> DivideByte = (a, b) => (byte)(a / b);
    private static readonly NumberOperation<byte?> DivideNullableByte = (a, b) => (byte?)(a / b);
    /// <summary>
    /// short.MinValue / -1 is 32768 as an int, which the cast wraps back to -32768.
    /// </summary>
    private static readonly NumberOperation<short> DivideShort = (a, b) => (short)(a / b);
    private static readonly NumberOperation<short?> DivideNullableShort = (a, b) => (short?)(a / b);
    /// <summary>
    /// int.MinValue / -1 throws OverflowException regardless of the checked context, as does
    /// long.MinValue / -1 below.
    /// </summary>
    private static readonly NumberOperation<int> DivideInt = (a, b) => a / b;
    private static readonly NumberOperation<int?> DivideNullableInt = (a, b) => a / b;
    private static readonly NumberOperation<long> DivideLong = (a, b) => a / b;
    private static readonly NumberOperation<long?> DivideNullableLong = (a, b) => a / b;
    /// <summary>
    /// 1f / 0f yields positive infinity and 0f / 0f yields NaN, with no exception.
    /// </summary>
    private static readonly NumberOperation<float> DivideFloat = (a, b) => a / b;
    private static readonly NumberOperation<float?> DivideNullableFloat = (a, b) => a / b;
    private static readonly NumberOperation<double> DivideDouble = (a, b) => a / b;
    private static readonly NumberOperation<double?> DivideNullableDouble = (a, b) => a / b;
    /// <summary>
    /// Decimal division by zero throws DivideByZeroException, like the integer types.
    /// </summary>
    private static readonly NumberOperation<decimal> DivideDecimal = (a, b) => a / b;
    private static readonly NumberOperation<decimal?> DivideNullableDecimal = (a, b) => a / b;
    
    /// <summary>
    /// These method-group conversions give the parse methods the same delegate shape as the
    /// arithmetic tables, so the constructor can store all five operations uniformly.
    /// </summary>
    private static readonly NumberParser<byte> TryParseByte = TryParseByteCore;
    private static readonly NumberParser<byte?> TryParseNullableByte = TryParseNullableByteCore;
    private static readonly NumberParser<short> TryParseShort = TryParseShortCore;
    private static readonly NumberParser<short?> TryParseNullableShort = TryParseNullableShortCore;
    private static readonly NumberParser<int> TryParseInt = TryParseIntCore;
    private static readonly NumberParser<int?> TryParseNullableInt = TryParseNullableIntCore;
    private static readonly NumberParser<long> TryParseLong = TryParseLongCore;
    private static readonly NumberParser<long?> TryParseNullableLong = TryParseNullableLongCore;
    private static readonly NumberParser<float> TryParseFloat = TryParseFloatCore;
    private static readonly NumberParser<float?> TryParseNullableFloat = TryParseNullableFloatCore;
    private static readonly NumberParser<double> TryParseDouble = TryParseDoubleCore;
    private static readonly NumberParser<double?> TryParseNullableDouble = TryParseNullableDoubleCore;
    private static readonly NumberParser<decimal> TryParseDecimal = TryParseDecimalCore;
    private static readonly NumberParser<decimal?> TryParseNullableDecimal = TryParseNullableDecimalCore;
    
    /// <summary>
    /// This initializer must stay below all the delegate tables. Static fields initialize in
    /// textual order, so if it came earlier the constructor would copy null delegates and later
    /// calls would throw NullReferenceException.
    /// </summary>
    public static NumberHelper<T> Instance { get; } = new();
    
    /// <summary>
    /// A delegate type generic over K lets one declaration describe the operation for every
    /// supported numeric type, with K equal to T for the delegate picked by the constructor.
    /// </summary>
    private delegate K NumberOperation<K>(K a, K b);
    /// <summary>
    /// Carries the NotNullWhen contract on the out value, so nullable-aware callers can use the
    /// result without a null check after a true return.
    /// </summary>
    private delegate bool NumberParser<K>(string text, [NotNullWhen(true)]out K? value, IFormatProvider? formatProvider);
}
