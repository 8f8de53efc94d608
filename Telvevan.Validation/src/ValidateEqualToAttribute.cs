namespace Telvevan.Validation;

/// <summary>
/// Indicate that the current property to validate must be equal to other property.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class ValidateEqualToAttribute : Attribute
{
    public string OtherPropertyName { get; }

    public ValidateEqualToAttribute(string other)
    {
        OtherPropertyName = other;
    }
}
