using System.ComponentModel.DataAnnotations;

namespace Telvevan.Validation;

/// <summary>
/// Indicates that the data field value is an enum type defined in the specified enum type parameter.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public sealed class ValidateDefinedEnumAttribute : ValidationAttribute
{
    protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
    {
        if (value is null)
        {
            return ValidationResult.Success;
        }

        // Handle both single values and collections/IEnumerable
        var values = value is System.Collections.IEnumerable enumerable 
            ? enumerable.Cast<object?>() 
            : [value];

        foreach (var item in values)
        {
            if (item is null) continue;
            var type = item.GetType();
            var enumAttribute = new EnumDataTypeAttribute(type);
            if (!enumAttribute.IsValid(item))
            {
                // Error message including the actual value and enum name
                return new ValidationResult($"The value '{item}' must be one of the values defined by the enum '{type.Name}'.");
            }
        }

        return ValidationResult.Success;
    }
}
