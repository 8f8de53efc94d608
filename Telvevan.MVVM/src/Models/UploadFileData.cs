/*
 * Pairs a stored file's long entity id with its storage path.
 */
namespace Telvevan.MVVM.Models
{
    public class UploadFileData
    {
        public long FileEntityId { get; set; }
        public string StorageFilePath { get; set; }
    }
}
