/*
 * Protobuf group descriptors for grouped list results, in a plain form and in a form that also
 * carries a typed summary for each group. ParentGroupId is nullable, which lets one group sit
 * under another.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class ItemGroupGrpc
{
    #region Properties

    [ProtoMember(1)]
    public int GroupId { get; set; }

    [ProtoMember(2)]
    public int? ParentGroupId { get; set; }

    [ProtoMember(3)]
    public string? Description { get; set; }

    [ProtoMember(4)]
    public ItemGroupKeyGrpc GroupKeyData { get; set; } = null!;

    #endregion Properties
}

/// <summary>
/// Here Summary takes field 4 and pushes GroupKeyData to 5, so this form and the plain one do not
/// share a wire layout.
/// </summary>
[ProtoContract]
public class ItemGroupGrpc<TSummary>
{
    #region Properties

    [ProtoMember(1)]
    public int GroupId { get; set; }

    [ProtoMember(2)]
    public int? ParentGroupId { get; set; }

    [ProtoMember(3)]
    public string? Description { get; set; }

    [ProtoMember(4)]
    public TSummary Summary { get; set; } = default!;

    [ProtoMember(5)]
    public ItemGroupKeyGrpc GroupKeyData { get; set; } = null!;

    #endregion Properties
}
