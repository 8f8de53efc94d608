/*
 * Protobuf-net contract for a time range whose start and end may each be absent.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models
{
    [ProtoContract]
    public class TimeRangeGrpc
    {
        [ProtoMember(1)]
        public TimeOnly? Start { get; set; }
        [ProtoMember(2)]
        public TimeOnly? End { get; set; }
    }
}
