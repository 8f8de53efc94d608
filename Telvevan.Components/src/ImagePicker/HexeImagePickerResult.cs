/*
 * Carries a cropped image as a stream together with its MIME type.
 */
using System.IO;

namespace Telvevan.Components.ImagePicker;

public class HexeImagePickerResult
{
    public required MemoryStream ImageContent { get; init; }
    public required string ContentType { get; init; }
}
