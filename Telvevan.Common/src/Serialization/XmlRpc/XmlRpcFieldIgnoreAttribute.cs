/*
 * A marker for a property that carries no data; once per property, not inherited.
 */
namespace Telvevan.Common.Serialization.XmlRpc;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class XmlRpcFieldIgnoreAttribute : Attribute;
