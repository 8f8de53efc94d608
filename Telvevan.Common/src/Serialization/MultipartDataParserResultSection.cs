/*
 * Holds one parsed part: its body stream, its File, Parameter or Unknown classification, its names
 * and content headers, and every raw header and parameter. Dispose disposes the body stream.
 */
using System.Collections.ObjectModel;

namespace Telvevan.Common.Serialization;

public class MultipartDataParserResultSection : IDisposable
{
    public required Stream Data { get; init; }

    public required MultipartDataParserResultSectionType Type { get; init; }

    public string FileName { get; init; }

    public string Name { get; init; }

    public string ContentType { get; init; }

    public string ContentDisposition { get; init; }

    public ReadOnlyDictionary<string, string> Headers { get; init; }

    public void Dispose()
    {
        GC.SuppressFinalize(this);

        Data.Dispose();
    }
}
