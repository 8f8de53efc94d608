/*
 * Export request that gives the entity type as a raw int, an output format and the column ids,
 * plus optional string filters, ordering and grouping.
 */
using Telvevan.MVVM.Enums;

using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class EntityExportParamsGrpc
{
    #region Properties

    [ProtoMember(1)]
    public required int EntityType { get; set; }

    [ProtoMember(2)]
    public required EntityExportFormat Format { get; set; }

    /// <summary>
    /// The required modifier is checked only by the C# compiler, so a field missing from the
    /// message leaves the property at its default, and that default is null for ColumnIds.
    /// </summary>
    [ProtoMember(3)]
    public required int[] ColumnIds { get; set; }

    [ProtoMember(4)]
    public string? Filters { get; set; }

    [ProtoMember(5)]
    public OrderByGrpc[]? OrderBy { get; set; }

    [ProtoMember(6)]
    public int[]? GroupBy { get; set; }

    #endregion Properties
}
