/*
 * Attaches a date format and DateTimeStyles to a property, packing both into an internal
 * XmlRpcDateFieldInfo visible only within the assembly; it is allowed once per property and not
 * inherited.
 */
using System.Globalization;

namespace Telvevan.Common.Serialization.XmlRpc;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class XmlRpcFieldDateAttribute: Attribute
{
    internal XmlRpcDateFieldInfo Info { get; }

    public XmlRpcFieldDateAttribute(string format, DateTimeStyles dateTimeStyles = DateTimeStyles.None)
    {
        Info = new XmlRpcDateFieldInfo
        {
            Format = format,
            DateTimeStyles = dateTimeStyles
        };
    }
}

internal class XmlRpcDateFieldInfo
{
    public string Format { get; init; }

    public DateTimeStyles? DateTimeStyles { get; init; }
};
