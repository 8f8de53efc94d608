/*
 * Bundles a file's name, content type and content stream, all three required at creation.
 */
namespace Telvevan.Common.Models;

public class FileData
{
    public required string FileName { get; init; }
    public required string ContentType { get; init; }
    public required Stream Content { get; init; }
}
