/*
 * List display options holding optional typed filters, order-by entries and integer group-by ids,
 * each of which is left out of the message when null.
 */
using Telvevan.MVVM.Filters;

using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class DisplayParamsGrpc<TFilters>
    where TFilters : IFilters
{
    #region Properties

    [ProtoMember(1)]
    public TFilters? Filters { get; set; }

    [ProtoMember(2)]
    public OrderByGrpc[]? OrderBy { get; set; }

    [ProtoMember(3)]
    public int[]? GroupBy { get; set; }

    #endregion Properties
}
