/*
 * Protobuf-net reply to a file upload, giving the new file entity's id and its storage path.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models
{
    [ProtoContract]
    public class UploadFileResponseGrpc
    {
        [ProtoMember(1)]
        public long FileEntityId { get; set; }
        [ProtoMember(2)]
        public string StorageFilePath { get; set; }
    }
}
