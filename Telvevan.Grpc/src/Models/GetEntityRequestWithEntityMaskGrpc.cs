/*
 * Requests one entity by id plus an optional enum mask. IsRequired writes the id even at its
 * default, and an absent mask reads back as null.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class GetEntityRequestWithEntityMaskGrpc<TIdentifier, TEntityMaskGrpc>
    where TIdentifier : struct
    where TEntityMaskGrpc : struct, Enum
{
    #region Properties

    [ProtoMember(1, IsRequired = true)]
    public TIdentifier EntityId { get; init; }

    [ProtoMember(2)]
    public TEntityMaskGrpc? AdditionalEntityMask { get; init; }

    #endregion Properties
}
