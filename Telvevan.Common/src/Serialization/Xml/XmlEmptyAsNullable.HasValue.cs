namespace Telvevan.Common.Serialization.Xml;

public partial struct XmlEmptyAsNullable<T>
{
    /// <summary>False when the element was empty or no value was ever set.</summary>
    public readonly bool HasValue => _value.HasValue;
}
