/*
 * Pairs a date range with a time range in one message, and a part missing from the message
 * deserializes as null despite its null! initializer.
 */
namespace Telvevan.Grpc.Models;

using ProtoBuf;

[ProtoContract]
public class AnalyticsLabelDateRangeGrpc
{
    #region Properties

    [ProtoMember(1)]
    public DateRangeGrpc DateRange { get; set; } = null!;

    [ProtoMember(2)]
    public TimeRangeGrpc TimeRange { get; set; } = null!;

    #endregion Properties
}
