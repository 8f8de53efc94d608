/*
 * Copies Start and End between the shared TimeRange model and its gRPC message in both directions,
 * without checking that Start comes before End.
 */
using Telvevan.Grpc.Models;

namespace Telvevan.Grpc.Mappers
{
    public static class TimeRangeMapperExtensions
    {
        /// <summary>
        /// A null message throws, because its fields are read directly.
        /// </summary>
        public static Telvevan.Common.Models.TimeRange ToManagerModel(this TimeRangeGrpc timeRangeGrpc)
        {
            return new Telvevan.Common.Models.TimeRange
            {
                Start = timeRangeGrpc.Start,
                End = timeRangeGrpc.End
            };
        }

        public static TimeRangeGrpc ToGrpcModel(this Telvevan.Common.Models.TimeRange timeRange)
        {
            return new TimeRangeGrpc
            {
                Start = timeRange.Start,
                End = timeRange.End
            };
        }
    }
}
