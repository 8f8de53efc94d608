using System.Text;

namespace Telvevan.Common.Serialization;

/// <summary>
/// The options object is changed by Parse, which adds the octet-stream default to FileContentTypes.
/// </summary>
public class MultipartDataParserOptions
{
    /// <summary>
    /// Automatically detects encoding via BOM
    /// </summary>
    public bool AutoDetectEncoding { get; set; }

    /// <summary>
    /// Encoding of the source stream
    /// </summary>
    public Encoding Encoding { get; set; } = Encoding.UTF8;


    /// <summary>
    /// Buffer size of the reader
    /// </summary>
    public int BufferSize { get; set; } = 1024;

    /// <summary>
    /// Every section body will be concatenated inline,
    /// CRLF will not be added in the result. That actually
    /// could be a problem if file would be decoded
    /// </summary>
    public bool InlineContent { get; set; }

    /// <summary>
    /// If a section has one of these content-type headers,
    /// this section will be assumed as a file, despite the fact of
    /// a filename being set or not. These values are added to default
    /// and you don't need to re-register the default
    /// </summary>
    public List<string> FileContentTypes { get; set; } = [];
}
