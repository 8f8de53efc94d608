using System.Runtime.CompilerServices;

namespace Telvevan.Validation;

/// <summary>
/// Used to generate object accessor for object validation
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class ValidateAccessorAttribute : Attribute
{
    public object Expression { get; }

    public ValidateAccessorAttribute(string expression)
    {
        Expression = expression;
    }
}
