/*
 * Converts a date range between its gRPC message and the common model by copying Start and End,
 * with no checks that Start comes before End.
 */
using Telvevan.Common.Models;
using Telvevan.Grpc.Models;

namespace Telvevan.Grpc.Mappers;

public static class DateRangeMapperExtensions
{
    public static DateRange ToManagerModel(this DateRangeGrpc dateRangeGrpc)
    {
       return new DateRange
        {
            Start = dateRangeGrpc.Start,
            End = dateRangeGrpc.End
        };
    }
    
    public static DateRangeGrpc ToGrpcModel(this DateRange dateRange)
    {
        return new DateRangeGrpc
        {
            Start = dateRange.Start,
            End = dateRange.End
        };
    }
}
