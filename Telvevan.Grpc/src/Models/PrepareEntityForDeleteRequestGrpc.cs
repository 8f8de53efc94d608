/*
 * Names the entity to prepare for deletion by a 64-bit id and a deletion entity type, the same
 * shape as EntityDeletionRequestGrpc.
 */
using Telvevan.MVVM.Enums;

using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class PrepareEntityForDeleteRequestGrpc
{
    #region Properties

    [ProtoMember(1)]
    public long EntityId { get; set; }

    [ProtoMember(2)]
    public EntityDeletionEntityType EntityType { get; set; }

    #endregion Properties
}
