using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telvevan.Common.Serialization.Xml;

/// <summary>Represent a generic xml yes-no value type that can be serialized as &lt;string>&lt;/string> element</summary>
public struct XmlYesNo : IXmlSerializable
{
    /// <summary>Gets value (read) of this <see cref="XmlYesNo"/> instance</summary>
    public bool Value { get; private set; }

    /// <inheritdoc />
    public readonly XmlSchema GetSchema() => null;

    /// <inheritdoc />
    public void ReadXml(XmlReader reader)
    {
        // Reading advances past the element, so the reader is left positioned on the next node.
        var value = reader.ReadElementContentAsString();

        // Only "yes" or "y", in any case, is true. Empty, "no" and any other text are false.
        Value = value.Equals("yes", StringComparison.OrdinalIgnoreCase) || value.Equals("y", StringComparison.OrdinalIgnoreCase);
    }

    /// <inheritdoc />
    public readonly void WriteXml(XmlWriter writer) => writer.WriteString(Value ? "Yes" : "No");

    /// <summary>Convert implicitly this XmlYesNo instance in its <see cref="bool"/> value</summary>
    /// <param name="xmlYesNo">This <see cref="XmlYesNo"/> instance to convert in bool</param>
    public static implicit operator bool(XmlYesNo xmlYesNo) => xmlYesNo.Value;

    /// <summary>Convert implicitly a bool value to a new <see cref="XmlYesNo"/> instance</summary>
    /// <param name="value">The value to assign to this new XmlYesNo instance</param>
    public static implicit operator XmlYesNo(bool value) => new() { Value = value };
}
