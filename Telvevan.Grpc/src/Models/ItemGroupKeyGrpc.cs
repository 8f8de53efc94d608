/*
 * Identifies a group by a string key and an integer group-by type, both of which must be set at
 * construction.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class ItemGroupKeyGrpc
{
    #region Properties

    [ProtoMember(1)]
    public required string KeyIdentifier { get; init; }

    [ProtoMember(2)]
    public required int GroupByType { get; init; }

    #endregion Properties
}
