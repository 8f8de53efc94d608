namespace Telvevan.Validation;

/// <summary>
/// Indicate for property is a credit card.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class ValidateCreditCardAttribute : Attribute;
