/*
 * Date-and-time counterpart of DateRangeGrpc, with both ends nullable and left out of the message
 * when null.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class DateTimeRangeGrpc
{
    #region Properties

    [ProtoMember(1)]
    public DateTime? Start { get; set; }

    [ProtoMember(2)]
    public DateTime? End { get; set; }

    #endregion Properties
}
