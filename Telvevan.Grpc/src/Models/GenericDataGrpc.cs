/*
 * Stores any protobuf-serializable value as an opaque byte blob, so a single message type can
 * carry payloads of any type. protobuf-net still serializes the private Data member because it is
 * marked ProtoMember.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class GenericDataGrpc
{
    #region Properties

    [ProtoMember(1)]
    private byte[]? Data { get; set; }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Passing null clears the blob; any other value is serialized with protobuf-net and its bytes
    /// are stored.
    /// </summary>
    public void SetData<TData>(TData data)
    {
        if(data is null)
        {
            Data = null;
            return;
        }

        using MemoryStream stream = new();
        ProtoBuf.Serializer.Serialize(stream, data);
        Data = stream.ToArray();
    }

    /// <summary>
    /// Returns default when no blob is stored, and TData must match the type given to SetData for
    /// the bytes to decode as intended.
    /// </summary>
    public TData? GetData<TData>()
    {
        if(Data is null)
            return default;

        using MemoryStream stream = new(Data);
        return ProtoBuf.Serializer.Deserialize<TData>(stream);
    }

    #endregion Public Methods
}
