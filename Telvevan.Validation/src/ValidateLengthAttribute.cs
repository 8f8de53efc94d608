/*
 * Carries length bounds for a property, where any bound that no constructor sets keeps its default
 * of 0.
 */
namespace Telvevan.Validation;

/// <summary>
/// Indicate that property length must stay within the given bounds.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class ValidateLengthAttribute : Attribute
{
    public int MinLength { get; }

    public int MaxLength { get; }

    /// <summary>
    /// Sets only one bound, the maximum by default, so (10) gives MaxLength 10 and MinLength 0; any
    /// type other than Min takes the Max branch.
    /// </summary>
    public ValidateLengthAttribute(int value, ValidateLengthType type = ValidateLengthType.Max)
    {
        if (type == ValidateLengthType.Min)
        {
            MinLength = value;
        }
        else
        {
            MaxLength = value;
        }
    }

    /// <summary>
    /// Stores both bounds exactly as given, without comparing them.
    /// </summary>
    public ValidateLengthAttribute(int minLength, int maxLength)
    {
        MinLength = minLength;
        MaxLength = maxLength;
    }
}
