namespace Telvevan.Validation;

/// <summary>
/// Indicate that property is required.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class ValidateRequiredAttribute : Attribute;
