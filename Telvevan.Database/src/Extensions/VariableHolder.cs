namespace Telvevan.Database.Extensions;

/// <summary>
/// Holds a value in a closure-like object, so a query built around it gets a parameter rather than
/// a constant.
/// </summary>
internal sealed class VariableHolder<T>(T value)
{
    public T Value { get; } = value;
}
