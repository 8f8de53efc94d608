/*
 * Code-first gRPC sub-service contract with one asynchronous operation that checks whether an
 * entity may be deleted, reading caller metadata from CallContext.
 */
using Telvevan.Grpc.Models;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;
using System.Threading.Tasks;

namespace Telvevan.Grpc.Services;

[SubService]
public interface ICheckEntityForDeletionServiceGrpc
{
    [Operation]
    ValueTask<CheckEntityForDeletionResponseGrpc> CheckEntityForDeletionAsync(EntityDeletionRequestGrpc requestParams, CallContext context);
}
