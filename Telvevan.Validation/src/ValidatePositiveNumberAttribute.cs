/*
 * DataAnnotations check that a numeric property is strictly greater than zero. Null passes.
 * Otherwise the boxed value is matched against each built-in numeric type in turn and compared
 * with zero in that type.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.Validation;

/// <summary>
///  Validate that the value is positive (greater than zero)
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public sealed class ValidatePositiveNumberAttribute : ValidationAttribute
{
    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        if (value is null)
        {
            return ValidationResult.Success;
        }

        // Stays false for any type not matched below, so non-numeric values such as strings are
        // reported as not positive.
        var result = false;
        if (value is int intValue)
        {
            result = intValue > 0;
        }
        else if (value is long longValue)
        {
            result = longValue > 0;
        }
        else if (value is double doubleValue)
        {
            // NaN compares false with zero, so it fails here.
            result = doubleValue > 0;
        }
        else if (value is float floatValue)
        {
            result = floatValue > 0;
        }
        else if (value is decimal decimalValue)
        {
            result = decimalValue > 0;
        }
        else if (value is short or ushort or byte or sbyte or uint or ulong)
        {
            // These integral types are widened to decimal, which holds every one of their values
            // exactly; unsigned values pass whenever they are nonzero.
            result = Convert.ToDecimal(value) > 0;
        }

        if (result == false)
        {
            return new ValidationResult("The value must be positive (greather than zero).");
        }

        return ValidationResult.Success;
    }
}
