using System.Xml.Schema;
using System.Xml.Serialization;

namespace Telvevan.Common.Serialization.Xml;

/// <summary>
///     Represents an <see cref="XmlArrayItemAttribute"/> whose elements does not care about namespaces
/// </summary>
[AttributeUsage(AttributeTargets.Property, Inherited = false)]
public class XmlArrayItemNoNamespaceAttribute : XmlArrayItemAttribute
{
    /// <summary>
    ///     Initializes an instance of <see cref="XmlArrayItemNoNamespaceAttribute"/> class without a namespace and with <see cref="XmlArrayItemAttribute.Form"/> equal to <see cref="XmlSchemaForm.Unqualified"/>
    /// </summary>
    public XmlArrayItemNoNamespaceAttribute() => Form = XmlSchemaForm.Unqualified;
}

/// <summary>
///     Represents an <see cref="XmlArrayAttribute"/> whose elements does not care about namespaces
/// </summary>
/// <example>
///     [XmlArray("grabTickets"), XmlArrayNoNamespace("id")] public List&lt;long> GrabbedTickets { get; set; }
///     is generating
///     &lt;grabTickets&gt;
///         &lt;id&gt;...&lt;/id&gt;
///     &lt;/grabTickets&gt;
///     instead of (if we've used the usual [XmlArray("grabTickets), XmlArrayItem("id")]
///     &lt;grabTickets&gt;
///         &lt;ab:id xmlns:ab="..."&gt;...&lt;/ab:id&gt;
///     &lt;/grabTickets&gt;
/// </example>
[AttributeUsage(AttributeTargets.Property, Inherited = false)]
public class XmlArrayNoNamespaceAttribute : XmlArrayAttribute
{
    /// <summary>
    ///     Initializes an instance of <see cref="XmlArrayNoNamespaceAttribute"/> class without a namespace and with <see cref="XmlArrayAttribute.Form"/> equal to <see cref="XmlSchemaForm.Unqualified"/>
    /// </summary>
    public XmlArrayNoNamespaceAttribute() => Form = XmlSchemaForm.Unqualified;
}

/// <summary>
///     Represents an <see cref="XmlElementAttribute"/> whose value does not care about namespaces
/// </summary>
[AttributeUsage(AttributeTargets.Property, Inherited = false)]
public class XmlElementNoNamespaceAttribute : XmlElementAttribute
{
    /// <summary>
    ///     Initializes an instance of <see cref="XmlElementNoNamespaceAttribute"/> class without a namespace and <see cref="XmlElementAttribute.Form"/> equal to <see cref="XmlSchemaForm.Unqualified"/>
    /// </summary>
    public XmlElementNoNamespaceAttribute() => Form = XmlSchemaForm.Unqualified;
}
