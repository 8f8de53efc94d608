/*
 * Six file upload states, from New (0) to Locked (5).
 */
namespace Telvevan.Components.FileUploader;

public enum HexeUploadFileStatus
{
    New,
    Uploading,
    Uploaded,
    Error,
    Removed,
    Locked
}
