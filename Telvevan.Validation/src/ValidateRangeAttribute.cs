/*
 * Holds optional lower and upper bounds for a numeric property, boxed as object so that one
 * attribute covers every integral type plus float and double. Each public constructor boxes its
 * arguments and forwards them to one of two private constructors. A single value sets one bound,
 * and a pair sets both. A bound keeps the boxed type of its argument, so an int bound stays an int
 * and a double bound stays a double.
 */
namespace Telvevan.Validation;

/// <summary>
/// Indicate that property must be in range.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class ValidateRangeAttribute : Attribute
{
    /// <summary>
    /// Null when only an upper bound was given.
    /// </summary>
    public object? MinValue { get; }

    /// <summary>
    /// Null when only a lower bound was given.
    /// </summary>
    public object? MaxValue { get; }

    /// <summary>
    /// Single-value overloads default to setting the upper bound, so [ValidateRange(5)] gives
    /// MaxValue 5 and MinValue null.
    /// </summary>
    public ValidateRangeAttribute(sbyte value, ValidateRangeType type = ValidateRangeType.Max)
        : this((object)value, type) { }
    public ValidateRangeAttribute(sbyte min, sbyte max)
        : this((object)min, (object)max) { }
    public ValidateRangeAttribute(byte value, ValidateRangeType type = ValidateRangeType.Max)
        : this((object)value, type) { }
    public ValidateRangeAttribute(byte min, byte max)
        : this((object)min, (object)max) { }
    public ValidateRangeAttribute(short value, ValidateRangeType type = ValidateRangeType.Max)
        : this((object)value, type) { }
    public ValidateRangeAttribute(short min, short max)
        : this((object)min, (object)max) { }
    public ValidateRangeAttribute(ushort value, ValidateRangeType type = ValidateRangeType.Max)
        : this((object)value, type) { }
    public ValidateRangeAttribute(ushort min, ushort max)
        : this((object)min, (object)max) { }
    public ValidateRangeAttribute(int value, ValidateRangeType type = ValidateRangeType.Max)
        : this((object)value, type) { }
    public ValidateRangeAttribute(int min, int max)
        : this((object)min, (object)max) { }
    public ValidateRangeAttribute(uint value, ValidateRangeType type = ValidateRangeType.Max)
        : this((object)value, type) { }
    public ValidateRangeAttribute(uint min, uint max)
        : this((object)min, (object)max) { }
    public ValidateRangeAttribute(long value, ValidateRangeType type = ValidateRangeType.Max)
        : this((object)value, type) { }
    public ValidateRangeAttribute(long min, long max)
        : this((object)min, (object)max) { }
    public ValidateRangeAttribute(ulong value, ValidateRangeType type = ValidateRangeType.Max)
        : this((object)value, type) { }
    public ValidateRangeAttribute(ulong min, ulong max)
        : this((object)min, (object)max) { }
    public ValidateRangeAttribute(float value, ValidateRangeType type = ValidateRangeType.Max)
        : this((object)value, type) { }
    public ValidateRangeAttribute(float min, float max)
        : this((object)min, (object)max) { }
    public ValidateRangeAttribute(double value, ValidateRangeType type = ValidateRangeType.Max)
        : this((object)value, type) { }
    public ValidateRangeAttribute(double min, double max)
        : this((object)min, (object)max) { }

    /// <summary>
    /// Sets only the bound named by type; a type that is neither Max nor Min leaves both bounds
    /// null.
    /// </summary>
    private ValidateRangeAttribute(object value, ValidateRangeType type)
    {
        if (type == ValidateRangeType.Max)
        {
            MaxValue = value;
        }
        else if (type == ValidateRangeType.Min)
        {
            MinValue = value;
        }
    }

    /// <summary>
    /// Stores both bounds without checking that the minimum does not exceed the maximum.
    /// </summary>
    private ValidateRangeAttribute(object minValue, object maxValue)
    {
        MinValue = minValue;
        MaxValue = maxValue;
    }
}
