/*
 * Sorts uploader files by status into those still pending upload and those already uploaded, each
 * filter being a lazy LINQ query over the given sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telvevan.Components.FileUploader;

public static class HexeFileUploaderHelper
{
    public static IEnumerable<HexeUploaderFile> FilterFilesToUpload(IEnumerable<HexeUploaderFile> files)
    {
        // Error files count as pending alongside New ones, while Removed files match neither
        // filter.
        return files.Where(file => file.Status == HexeUploadFileStatus.New
            || file.Status == HexeUploadFileStatus.Error);
    }

    public static IEnumerable<HexeUploaderFile> FilterFilesUploaded(IEnumerable<HexeUploaderFile> files)
    {
        return files.Where(file => file.Status == HexeUploadFileStatus.Uploaded
            || file.Status == HexeUploadFileStatus.Locked);
    }
}
