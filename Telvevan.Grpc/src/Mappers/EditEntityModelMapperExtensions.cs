/*
 * Carries the outcome of an entity edit, its id and concurrency stamp, from the manager model into
 * the gRPC response and from that response into the view model. The stamp is passed on unchanged,
 * so the view model holds the value the manager produced.
 */
using Telvevan.Grpc.Models;
using Telvevan.MVVM.Models;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Grpc.Mappers;

public static class EditEntityModelMapperExtensions
{
    public static EditEntityResponseGrpc<TIdentifier> ToGrpcModel<TIdentifier>(this EditEntityData<TIdentifier> managerModel)
    {
        return new EditEntityResponseGrpc<TIdentifier>
        {
            EntityId = managerModel.EntityId,
            ConcurrencyStamp = managerModel.ConcurrencyStamp
        };
    }

    public static EditEntityResultViewModel<TIdentifier> ToViewModel<TIdentifier>(this EditEntityResponseGrpc<TIdentifier> grpcModel)
    {
        return new EditEntityResultViewModel<TIdentifier>
        {
            EntityId = grpcModel.EntityId,
            ConcurrencyStamp = grpcModel.ConcurrencyStamp
        };
    }
}
