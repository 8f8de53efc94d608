namespace Telvevan.Validation;

/// <summary>
/// Indicates that the target property is an email address
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class ValidateEmailAddressAttribute : Attribute;
