/*
 * Requests one entity by a value-type id, and an id of 0 is not written, so it reads back as 0.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class GetEntityRequestGrpc<TIdentifier>
    where TIdentifier : struct
{
    #region Properties

    [ProtoMember(1)]
    public TIdentifier EntityId { get; init; }

    #endregion Properties
}
