/*
 * Converts a date-time range between its gRPC message and the common model by copying Start and
 * End as they are, with no ordering check or time-zone change.
 */
using Telvevan.Common.Models;
using Telvevan.Grpc.Models;

namespace Telvevan.Grpc.Mappers;

public static class DateTimeRangeMapperExtensions
{
    public static DateTimeRange ToManagerModel(this DateTimeRangeGrpc dateTimeRangeGrpc)
    {
       return new DateTimeRange
        {
            Start = dateTimeRangeGrpc.Start,
            End = dateTimeRangeGrpc.End
        };
    }
    
    public static DateTimeRangeGrpc ToGrpcModel(this DateTimeRange dateTimeRange)
    {
        return new DateTimeRangeGrpc
        {
            Start = dateTimeRange.Start,
            End = dateTimeRange.End
        };
    }
}
