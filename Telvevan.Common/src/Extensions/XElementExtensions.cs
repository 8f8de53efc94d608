/*
 * Serializes an XElement without indentation to bytes, or loads it into an XmlDocument.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Telvevan.Common.Extensions;

public static class XElementExtensions
{
    public static byte[] ToByteArray(this XElement xElement)
    {
        using var memoryStream = new MemoryStream();
        xElement.Save(memoryStream, SaveOptions.DisableFormatting);

        return memoryStream.ToArray();
    }


    public static XmlDocument ToXmlDocument(this XElement xElement)
    {
        using var xmlReader = xElement.CreateReader();

        // Whitespace nodes from the element are kept rather than dropped during loading.
        var xmlDocument = new XmlDocument { PreserveWhitespace = true };
        xmlDocument.Load(xmlReader);

        return xmlDocument;
    }
}
