/*
 * Page number, page size and an optional overscan for list requests, where a null Overscan is left
 * out of the message.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class PaginationGrpc
{
    #region Properties

    [ProtoMember(1)]
    public int Page { get; set; }

    [ProtoMember(2)]
    public int Limit { get; set; }

    [ProtoMember(3)]
    public int? Overscan { get; set; }

    #endregion Properties
}
