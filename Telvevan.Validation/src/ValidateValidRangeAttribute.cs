/*
 * DataAnnotations check that a DateRange, DateTimeRange or TimeRange property holds a valid range.
 * It defers to each type's own IsValid and can also demand both bounds. Null passes, and any other
 * type fails with its own message.
 */
using System.ComponentModel.DataAnnotations;
using Telvevan.Common.Models;

namespace Telvevan.Validation;

/// <summary>
/// Indicate that bounds of the property must form a valid range
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public sealed class ValidateValidRangeAttribute : ValidationAttribute
{
    /// <summary>
    /// When true, a range whose HasBothValues is false fails before its IsValid is consulted.
    /// </summary>
    public bool RequireBothValues
    {
        get;
        init;
    }

    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        if (value is null)
        {
            return ValidationResult.Success;
        }

        // Tri-state result: null means the value matched none of the three range types, false
        // means an invalid range, and true means a valid one.
        bool? isValid = default;

        if (value is DateRange dateRange)
        {
            // A range lacking a bound fails here even if its IsValid would accept it.
            if (RequireBothValues && dateRange.HasBothValues == false)
            {
                isValid = false;
            }
            else
            {
                isValid = dateRange.IsValid();
            }
        }
        else if (value is DateTimeRange dateTimeRange)
        {
            if (RequireBothValues && dateTimeRange.HasBothValues == false)
            {
                isValid = false;
            }
            else
            {
                isValid = dateTimeRange.IsValid();
            }
        }
        else if (value is TimeRange timeRange)
        {
            if (RequireBothValues && timeRange.HasBothValues == false)
            {
                isValid = false;
            }
            else
            {
                isValid = timeRange.IsValid();
            }
        }

        // Unrecognised types are reported apart from ranges that are merely invalid.
        if (isValid == null)
        {
            return new ValidationResult("The type to validate isn't well-know range type");
        }

        if (isValid == false)
        {
            return new ValidationResult("Range is not valid");
        }

        return ValidationResult.Success;
    }
}
