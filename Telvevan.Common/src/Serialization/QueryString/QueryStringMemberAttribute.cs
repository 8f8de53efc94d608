namespace Telvevan.Common.Serialization.QueryString;

/// <summary>
/// An attribute used to specify that a field should be serialized using a specific name
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class QueryStringMemberAttribute : Attribute
{
    /// <summary>Gets or sets the name to use for serializing</summary>
    /// <value>The name to use for the field</value>
    public string Name { get; set; }
}
