/*
 * Serializes an XDocument to bytes or to a string that carries a declaration, and converts it to
 * an XmlDocument by reading it through an XmlReader.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Telvevan.Common.Extensions;

public static class XDocumentExtensions
{
    /// <summary>
    /// StringWriter reports UTF-16, which Save writes into the XML declaration; overriding Encoding
    /// makes the declaration say UTF-8 instead.
    /// </summary>
    private sealed class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding { get; } = Encoding.UTF8;
    }

    public static byte[] ToByteArray(this XDocument document)
    {
        using var memoryStream = new MemoryStream();
        document.Save(memoryStream, SaveOptions.DisableFormatting);

        return memoryStream.ToArray();
    }

    public static XmlDocument ToXmlDocument(this XDocument document)
    {
        using var xmlReader = document.CreateReader();

        // PreserveWhitespace keeps the whitespace nodes read from the source instead of discarding
        // them.
        var xmlDocument = new XmlDocument { PreserveWhitespace = true };
        xmlDocument.Load(xmlReader);

        return xmlDocument;
    }

    public static string ToStringWithDeclaration(this XDocument document, SaveOptions saveOptions = SaveOptions.OmitDuplicateNamespaces)
    {
        using var writer = new Utf8StringWriter();
        document.Save(writer, saveOptions);

        return writer.GetStringBuilder().ToString();
    }
}
