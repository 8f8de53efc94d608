/*
 * Delete request that wraps a single value-type identifier, which can be set only at
 * initialization.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class DeleteEntityRequestGrpc<TIdentifier>
    where TIdentifier : struct
{
    #region Properties

    [ProtoMember(1)]
    public TIdentifier EntityId { get; init; }

    #endregion Properties
}
