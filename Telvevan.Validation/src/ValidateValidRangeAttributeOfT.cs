using System.ComponentModel.DataAnnotations;
using Telvevan.Common.Models;

namespace Telvevan.Validation;

/// <summary>
/// Indicate that bounds of the property must form a valid range
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ValidateValidRangeAttribute<T> : ValidationAttribute 
    where T : struct, IComparable<T>
{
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

        bool? isValid = default;

        if (value is IRange<T> range)
        {
            if (RequireBothValues && (range.Start is null || range.End is null))
            {
                isValid = false;
            }
            else
            {
                isValid = range.IsValid();
            }
        }

        if (isValid == null)
        {
            return new ValidationResult("The type to validate isn't a range");
        }

        if (isValid == false)
        {
            return new ValidationResult("Range is not valid");
        }

        return ValidationResult.Success;
    }

}
