/*
 * Pairs an entity type with a permissions value, both sent as plain integers.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class EntityPermissionGrpc
{
    #region Properties

    [ProtoMember(1)]
    public int EntityType { get; set; }

    [ProtoMember(2)]
    public int Permissions { get; set; }

    #endregion Properties
}
