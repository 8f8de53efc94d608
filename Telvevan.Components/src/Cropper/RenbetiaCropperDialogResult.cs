/*
 * Holds a cropped image as an in-memory stream plus a browser blob URL; Dispose revokes the URL
 * through JavaScript interop and then disposes the stream.
 */
namespace Telvevan.Components.Cropper;

using System;
using System.IO;
using Telvevan.Components.Buttons;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Interops;

public class RenbetiaCropperDialogResult : IDisposable
{
    public required MemoryStream CroppedImageContent { get; init; }
    public required string BlobUrl { get; init; }

    public void Dispose()
    {
        GC.SuppressFinalize(this);

        HexeJsInterops.Utility.RevokeObjectURL(this.BlobUrl);
        this.CroppedImageContent.Dispose();
    }
}
