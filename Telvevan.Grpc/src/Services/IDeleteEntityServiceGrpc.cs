/*
 * Code-first gRPC sub-service contract for deleting an entity identified by a value-type
 * TIdentifier, returning an empty reply on completion.
 */
using Telvevan.Grpc.Models;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;
using System.Threading.Tasks;

namespace Telvevan.Grpc.Services;

[SubService]
public interface IDeleteEntityServiceGrpc<TIdentifier> where TIdentifier : struct
{
    [Operation]
    ValueTask<EmptyGrpc> DeleteEntityAsync(DeleteEntityRequestGrpc<TIdentifier> requestParams, CallContext context);
}
