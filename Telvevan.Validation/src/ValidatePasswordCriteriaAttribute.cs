namespace Telvevan.Validation;

/// <summary>
/// Indicate that property refers to a password.
/// </summary>
/// <param name="criteria">Regex expression</param>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class ValidatePasswordCriteriaAttribute(string? criteria = null) : Attribute
{
    public string? Criteria { get; private set; } = criteria;
}
