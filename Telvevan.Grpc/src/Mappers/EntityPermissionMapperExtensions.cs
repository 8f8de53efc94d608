/*
 * Converts an entity permission between its manager and gRPC forms by copying Permissions and
 * EntityType in both directions, with no checks or changes.
 */
using Telvevan.Grpc.Models;
using Telvevan.MVVM.Models;

namespace Telvevan.Grpc.Mappers;

public static class EntityPermissionMapperExtensions
{
    public static EntityPermission ToManagerModel(this EntityPermissionGrpc source )
    {
        return new EntityPermission
        {
            Permissions = source.Permissions,
            EntityType = source.EntityType
        };
    }
    
    public static EntityPermissionGrpc ToGrpcModel(this EntityPermission source )
    {
        return new EntityPermissionGrpc
        {
            Permissions = source.Permissions,
            EntityType = source.EntityType
        };
    }
}
