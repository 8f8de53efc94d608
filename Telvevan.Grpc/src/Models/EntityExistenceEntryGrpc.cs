/*
 * One entity type together with the 64-bit ids to check for it, where the id array starts out
 * empty instead of null.
 */
using Telvevan.MVVM.Enums;

using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class EntityExistenceEntryGrpc
{
    #region Properties

    [ProtoMember(1)]
    public EntityExistenceEntityType EntityType { get; set; }

    [ProtoMember(2)]
    public long[] EntityIds { get; set; } = [];

    #endregion Properties
}
