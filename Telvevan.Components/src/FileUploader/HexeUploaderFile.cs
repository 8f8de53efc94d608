/*
 * Holds one file's metadata and upload status, and maps that status to the CSS class names used
 * when the file is listed.
 */
using System;
using Telvevan.Common.Models;

namespace Telvevan.Components.FileUploader;

public class HexeUploaderFile : IIdentificable<long>
{
    public long Id { get; set; }
    public string FileName { get; set; }
    public DateTime? CreationDateTime { get; set; }
    public long Size { get; set; }
    public string StorageFilePath { get; set; }
    public HexeUploadFileStatus Status { get; set; }

    /// <summary>
    /// Usado para mantener la información del archivo seleccionado
    /// </summary>
    public FileData LocalFileData { get; internal set; }

    /// <summary>
    /// Only Removed and Locked get a status class; every other status yields null.
    /// </summary>
    internal string GetStatusCSSClass()
    {
        if (Status == HexeUploadFileStatus.Removed)
        {
            return "removed";
        }
        else if (Status == HexeUploadFileStatus.Locked)
        {
            return "locked";
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Uploaded and Locked are the clickable statuses, the same set FilterFilesUploaded treats as
    /// uploaded; all others yield null.
    /// </summary>
    internal string GetClickableCSSClass()
    {
        return Status == HexeUploadFileStatus.Uploaded 
            || Status == HexeUploadFileStatus.Locked ? "clickable" : null;
    }
}
