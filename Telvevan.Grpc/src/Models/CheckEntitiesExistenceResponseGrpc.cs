/*
 * Response mapping each entity existence type to an array of 64-bit ids, sent as a protobuf map
 * that starts out empty.
 */
namespace Telvevan.Grpc.Models;

using Telvevan.MVVM.Enums;

using ProtoBuf;

[ProtoContract]
public class CheckEntitiesExistenceResponseGrpc
{
    #region Properties

    [ProtoMember(1)]
    public Dictionary<EntityExistenceEntityType, long[]> NotFoundEntitiesStore { get; set; } = [];

    #endregion Properties
}
