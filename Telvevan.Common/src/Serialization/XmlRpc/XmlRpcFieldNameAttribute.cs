/*
 * Attaches a name string to a property, readable only inside the assembly; once per property, not
 * inherited.
 */
namespace Telvevan.Common.Serialization.XmlRpc;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class XmlRpcFieldNameAttribute : Attribute
{
    public XmlRpcFieldNameAttribute(string name)
    {
        Name = name;
    }

    internal string Name { get; }
}
