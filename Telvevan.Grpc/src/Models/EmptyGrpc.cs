/*
 * Message with no fields, which serializes to zero bytes.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class EmptyGrpc;
