namespace Telvevan.Components.Services.ComponentState;

/// <summary>
/// Represents a mutable reference to a component state value of type T, allowing get and set operations.
/// </summary>
/// <typeparam name="T">The type of the value referenced by this instance. Can be any reference or value type.</typeparam>
/// <param name="initialValue">
/// The initial value to assign to the component state reference. If no value is specified, the default value for type
/// T is used.
/// </param>
public sealed class ComponentStateReference<T>(T? initialValue = default)
{
    /// <summary>
    /// Holding the value inside a reference object lets a preserved field share one instance, so
    /// changes after restore are seen by every holder.
    /// </summary>
    private T? _value = initialValue;

    /// <summary>
    /// Sets the value in this object.
    /// </summary>
    /// <param name="value"></param>
    public void Set(T value)
    {
        _value = value;
    }

    /// <summary>
    /// Gets the value stored in this object.
    /// </summary>
    /// <returns></returns>
    public T? Get()
    {
        return _value;
    }

    /// <summary>
    /// Returns the stored value without a null check on reference, so a null reference throws here.
    /// </summary>
    public static implicit operator T?(ComponentStateReference<T> reference)
    {
        return reference._value;
    }
}
