/*
 * Code-first gRPC sub-service contract with one asynchronous operation that checks whether
 * requested entities exist, reading caller metadata from CallContext.
 */
using Telvevan.Grpc.Models;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;
using System.Threading.Tasks;

namespace Telvevan.Grpc.Services;

[SubService]
public interface ICheckEntitiesExistenceServiceGrpc
{
    [Operation]
    ValueTask<CheckEntitiesExistenceResponseGrpc> CheckEntitiesExistenceAsync(CheckEntitiesExistenceRequestGrpc requestParams, CallContext context);
}
