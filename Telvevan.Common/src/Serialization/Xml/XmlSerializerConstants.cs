namespace Telvevan.Common.Serialization.Xml;

/// <summary>
/// Represents an object that defines a set of constants to be used as type class using XML
/// </summary>
public class XmlSerializerConstants
{
    /// <summary>
    /// Gets the constant that represent the XML data type for the a normalized string
    /// </summary>
    public const string XML_DATA_TYPE_NORMALIZED_STRING = "normalizedString";

    /// <summary>
    /// Gets the constant that represent the XML data type for the a base64 encoded binary
    /// </summary>
    public const string XML_DATA_TYPE_BASE64_BINARY = "base64Binary";

    /// <summary>
    /// Gets the constant that represent the XML data type a string representation of a date as per RFC3339
    /// </summary>
    /// <remarks>
    /// [Definition:  date represents top-open intervals of exactly one day in length on the timelines of dateTime, beginning on the beginning moment of each day (in each timezone), i.e. '00:00:00', up to but not including '24:00:00' (which is identical with '00:00:00' of the next day)]
    /// For noncyclic recurring dates, [Definition:  recurring dates may be specified with datatypes derived from date by appending "Frag"(ment) to the name of a datatype which matches the desired recurrence pattern.]
    /// This implies export of a schema type "recurringDate" and others.
    /// </remarks>
    public const string XML_DATA_TYPE_DATE = "date";
}
