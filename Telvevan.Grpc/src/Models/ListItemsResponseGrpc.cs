/*
 * List response contracts holding one page of items, a total count and optional group descriptors.
 * The second form adds an overall summary and a typed summary for each group.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class ListItemsResponseGrpc<TItem>
{
    #region Properties

    [ProtoMember(1)]
    public TItem[] Items { get; set; } = [];

    /// <summary>
    /// TotalCount is a separate field that is not derived from Items.Length.
    /// </summary>
    [ProtoMember(2)]
    public int TotalCount { get; set; }

    [ProtoMember(3)]
    public ItemGroupGrpc[]? Groups { get; set; }

    #endregion Properties
}

[ProtoContract]
public class ListItemsResponseGrpc<TItem, TSummary>
{
    #region Properties

    [ProtoMember(1)]
    public TItem[] Items { get; set; } = [];

    [ProtoMember(2)]
    public int TotalCount { get; set; }

    [ProtoMember(3)]
    public ItemGroupGrpc<TSummary>[]? Groups { get; set; }

    [ProtoMember(4)]
    public TSummary Summary { get; set; } = default!;

    #endregion Properties
}
