using System.Xml.Linq;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Common.Extensions;

public static class XNodeExtensions
{
    /// <summary>
    /// Deserialize the given input node as the specified type
    /// </summary>
    /// <returns>An instance of T, extracted from <see cref="XNode"/></returns>
    [RequiresUnreferencedCode($"{nameof(XmlSerializer)} used internally to deserialize the provided '{nameof(XNode)}' require that type argument are manually preserved because may be trimmed")]
    [return: MaybeNull]
    public static T Deserialize<T>(this XNode node) where T : class
    {
        // A null node gives null instead of throwing; otherwise the XML root must match what
        // XmlSerializer expects for T.
        if (node == null)
        {
            return null;
        }

        using var reader = node.CreateReader();

        // A new serializer is built on every call.
        var xmlSerializer = new XmlSerializer(typeof(T));
        return (T)xmlSerializer.Deserialize(reader);
    }
}
