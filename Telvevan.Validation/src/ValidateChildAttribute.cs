namespace Telvevan.Validation;

/// <summary>
/// Indicate that property is a child of parent model.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class ValidateChildAttribute : Attribute;
