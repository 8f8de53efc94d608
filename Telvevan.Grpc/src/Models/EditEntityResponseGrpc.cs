/*
 * Returns the edited entity's id and a Guid concurrency stamp.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class EditEntityResponseGrpc<TIdentifier>
{
    #region Properties

    /// <summary>
    /// IsRequired makes protobuf-net write the id even when it equals its default, such as 0.
    /// </summary>
    [ProtoMember(1, IsRequired = true)]
    public TIdentifier EntityId { get; set; } = default!;

    [ProtoMember(2)]
    public Guid ConcurrencyStamp { get; set; }

    #endregion Properties
}
