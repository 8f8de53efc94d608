using Telvevan.Common.Helpers;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telvevan.Common.Serialization.Xml;

/// <summary>
/// Represents a value type that can be serialized in XML as empty (<ig/>) instead of (the usual) <ig xsi:nil="true" />.
/// </summary>
/// <example>
/// <code>
/// <![CDATA[
/// public class SampleClass {
///     public XmlEmptyAsNullable<DateTime> When { get; set; }
/// }
/// /* serializes as:
///  *   <date></date>  .................................... instead of<date xsi:nil="true" />
///  *
///  * with a value:
///  *   <date>2015-05-12</date>
///  */
/// ]]>
/// </code>
/// </example>
/// <typeparam name="T">A value type</typeparam>
public partial struct XmlEmptyAsNullable<T> : IXmlSerializable where T : struct
{
    /// <summary>
    /// A null _value means the element was empty or was never set. Value throws in that case, so
    /// callers should check HasValue first.
    /// </summary>
    private T? _value;

    /// <summary>Gets or sets the value of the current value type as <see cref="T"/></summary>
    /// <value>The value of the struct parametrized by this type as <see cref="T"/></value>
    public T Value { readonly get => _value!.Value; private set => _value = value; }

    /// <inheritdoc />
    public readonly XmlSchema GetSchema() => null;

    /// <inheritdoc />
    public void ReadXml(XmlReader reader)
    {
        // Empty content leaves _value null. ReadElementContentAsString has already consumed the
        // element, so returning early is enough.
        var content = reader.ReadElementContentAsString();

        // NOTE: if we do not have a value (considering the target type itself), skip setting the whole struct
        if (string.IsNullOrEmpty(content))
            return;

        // Dates are converted from their string form and forced to UTC.
        _value = ObjectHelper.ConvertFromString<T>(content, new ObjectConversionOptions
        {
            DateTimeConversionType = DateTimeObjectConversionModeType.AsString,
            ForceUtcDateTime = true
        });
    }

    /// <inheritdoc />
    public readonly void WriteXml(XmlWriter writer)
    {
        // NOTE: if we do not have a value (considering the target type itself), skip writing the whole struct
        if (_value is null)
            return;

        // When _value is null nothing is written, so the element is serialized as empty instead of
        // with xsi:nil.
        writer.WriteValue(_value);
    }

    /// <summary>Returns the object of this <see cref="XmlEmptyAsNullable{T}"/> as a string </summary>
    /// <returns>The string representation of current value or 'null or empty' in case we do not have a value set.</returns>
    public override readonly string ToString() => HasValue ? ObjectHelper.ConvertToString<T>(Value) : "null or empty";

    /// <summary>Performs an implicit conversion from <see cref="XmlEmptyAsNullable{T}"/> to <typeparam name="T"/>.</summary>
    /// <param name="xmlEmptyAsNullable">The object of type XmlEmptyAsNullable of type T</param>
    /// <returns>The Value of <see cref="XmlEmptyAsNullable{T}"/> </returns>
    public static implicit operator T(XmlEmptyAsNullable<T> xmlEmptyAsNullable) => xmlEmptyAsNullable.HasValue ? xmlEmptyAsNullable.Value : default;

    /// <summary>Performs an implicit conversion from <typeparam name="T"/> to <see cref="XmlEmptyAsNullable{T}"/>.</summary>
    /// <param name="obj">The object of type value type <see cref="T"/></param>
    /// <returns>A new instance of XmlEmptyAsNullable of type value type <see cref="T"/></returns>
    public static implicit operator XmlEmptyAsNullable<T>(T obj) => new() { Value = obj };
}
