/*
 * Turns an XmlDocument into UTF-8 bytes or into LINQ to XML objects by reading its nodes.
 */
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Telvevan.Common.Extensions;

public static class XmlDocumentExtensions
{
    public static byte[] ToByteArray(this XmlDocument xmlDocument)
    {
        return Encoding.UTF8.GetBytes(xmlDocument.OuterXml);
    }
    
    public static XDocument ToXDocument(this XmlDocument xmlDocument)
    {
        using var xmlReader = new XmlNodeReader(xmlDocument);
        // Positions the reader on the root element, skipping the declaration and any other leading
        // nodes.
        xmlReader.MoveToContent();

        return XDocument.Load(xmlReader);
    }

    public static XElement ToXElement(this XmlDocument xmlDocument)
    {
        using var xmlReader = new XmlNodeReader(xmlDocument);
        xmlReader.MoveToContent();

        return XElement.Load(xmlReader);
    }
}
