/*
 * Date-only range whose two ends are both optional, so either side can be left open.
 */
namespace Telvevan.Grpc.Models;

using ProtoBuf;

[ProtoContract]
public class DateRangeGrpc
{
    #region Properties

    [ProtoMember(1)]
    public DateOnly? Start { get; set; }

    [ProtoMember(2)]
    public DateOnly? End { get; set; }

    #endregion Properties
}
