/*
 * Holds either one value or an array. IsList is true only when built from an array, and then Value
 * stays default(T).
 */
namespace Telvevan.Components.Shared;

internal class JsValueOrList<T>(T value) where T : IComparable, IConvertible, IEquatable<T>
{
    public T Value { get; set; } = value;
    public T[] Values { get; set; }
    public bool IsList { get; private set; }

    public JsValueOrList(T[] values) : this(default(T)) {
        Values = values;
        IsList = true;
    }

    public static implicit operator JsValueOrList<T>(T value) => new(value);
    public static implicit operator JsValueOrList<T>(T[] values) => new(values);
}
