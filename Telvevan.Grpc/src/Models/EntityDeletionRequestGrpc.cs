/*
 * Identifies an entity for deletion by a 64-bit id and an EntityDeletionEntityType value.
 */
using Telvevan.MVVM.Enums;

using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class EntityDeletionRequestGrpc
{
    #region Properties

    [ProtoMember(1)]
    public long EntityId { get; set; }

    [ProtoMember(2)]
    public EntityDeletionEntityType EntityType { get; set; }

    #endregion Properties
}
