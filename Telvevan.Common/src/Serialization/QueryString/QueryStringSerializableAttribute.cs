namespace Telvevan.Common.Serialization.QueryString;

/// <summary>
/// This attribute is used to allow serialization of a class' field that is not serializable (without attribute).
/// </summary>
/// <remarks>This attribute provides an alternative to making a third party class serializable. The attribute should be defined at the class
/// level for each non-serializable field access martial The attribute needs to provide an alternative type which is
/// serializable and are convertable back and forth the unserializable object</remarks>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class QueryStringSerializableAttribute(Type type) : Attribute
{
    /// <summary>Defines the alternative type which the object can be represented as. This type must be serializable</summary>
    /// <value>The alternative serializable type.</value>
    public Type Type { get; } = type;
}
