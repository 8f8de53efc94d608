/*
 * Carries a file as raw bytes along with its name and content type, all in one message.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class FileGrpc
{
    #region Properties

    [ProtoMember(1)]
    public byte[] FileContent { get; set; } = null!;

    [ProtoMember(2)]
    public string FileName { get; set; } = null!;

    [ProtoMember(3)]
    public string ContentType { get; set; } = null!;

    #endregion Properties
}
