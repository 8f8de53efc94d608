/*
 * Defines the protobuf list request, holding pagination, display params, explicit entity ids and
 * an extra entity mask, along with extension methods that copy it between shapes. ToGrpcModel
 * turns a ListItemsParamsViewModel into this gRPC request. ToManagerModel turns a received request
 * into ListItemsParams and adds the ContextParams its caller passes in. Filter types differ on
 * each side, so both directions take a filter conversion supplied by the caller.
 */
using Telvevan.Common.Models;
using Telvevan.Grpc.Mappers;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.Models;
using Telvevan.MVVM.ViewModels;

using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class ListItemsRequestGrpc<TFilters, TIdentifier>
    where TFilters : IFilters
{
    #region Properties

    [ProtoMember(1)]
    public PaginationGrpc? Pagination { get; set; }

    [ProtoMember(2)]
    public DisplayParamsGrpc<TFilters>? DisplayParams { get; set; }

    [ProtoMember(3)]
    public TIdentifier[]? EntityIds { get; set; }

    [ProtoMember(4)]
    public int? AdditionalEntityMask { get; set; }

    #endregion Properties
}

public static class ListItemsRequestGrpcExtensions
{
    #region Public Methods

    /// <summary>
    /// Convenience overload that passes an identity order-by conversion, so an order-by id of 3
    /// stays 3.
    /// </summary>
    public static ListItemsParams<TFilters, TIdentifier> ToManagerModel<TIdentifier, TFiltersGrpc, TFilters>(
        this ListItemsRequestGrpc<TFiltersGrpc, TIdentifier> request,
        ContextParams contextParams,
        Func<TFiltersGrpc, TFilters> grpcToManagerModelFiltersConversion)
        where TFiltersGrpc : IFilters
        where TFilters : IFilters
    {
        return request.ToManagerModel(
            contextParams,
            grpcToManagerModelFiltersConversion,
            (id) => id
        );
    }

    /// <summary>
    /// Builds a fresh manager model: ContextParams comes from the caller, Pagination is rebuilt
    /// field by field, DisplayParams goes through its own ToManagerModel with both conversions, and
    /// the ids and mask are assigned unchanged.
    /// </summary>
    public static ListItemsParams<TFilters, TIdentifier> ToManagerModel<TIdentifier, TFiltersGrpc, TFilters>(
        this ListItemsRequestGrpc<TFiltersGrpc, TIdentifier> request,
        ContextParams contextParams,
        Func<TFiltersGrpc, TFilters> grpcToManagerModelFiltersConversion,
        Func<int, int> toOrderByEnumConversion)
        where TFiltersGrpc : IFilters
        where TFilters : IFilters
    {
        ListItemsParams<TFilters, TIdentifier> managerRequest = new()
        {
            ContextParams = contextParams
        };

        // A null Pagination stays null instead of becoming a default page, and a null Overscan is
        // kept as null.
        managerRequest.Pagination = request.Pagination is null ? null : new()
        {
            Page = request.Pagination.Page,
            Limit = request.Pagination.Limit,
            Overscan = request.Pagination.Overscan
        };
        // A null DisplayParams short-circuits, so neither conversion is called for it.
        managerRequest.DisplayParams = request.DisplayParams?.ToManagerModel(grpcToManagerModelFiltersConversion, toOrderByEnumConversion);
        managerRequest.EntityIds = request.EntityIds;
        managerRequest.AdditionalEntityMask = request.AdditionalEntityMask;

        return managerRequest;
    }

    /// <summary>
    /// Identity overload for the direction toward gRPC, mirroring the ToManagerModel one.
    /// </summary>
    public static ListItemsRequestGrpc<TFiltersGrpc, TIdentifier> ToGrpcModel<TIdentifier, TFiltersGrpc, TFilters>(
        this ListItemsParamsViewModel<TFilters, TIdentifier> request,
        Func<TFilters, TFiltersGrpc> viewModelToGrpcModelFiltersConversion)
        where TFiltersGrpc : IFilters
        where TFilters : IFilters
    {
        return request.ToGrpcModel(
            viewModelToGrpcModelFiltersConversion,
            (id) => id
        );
    }

    /// <summary>
    /// Reverse of ToManagerModel, except that no ContextParams is carried, because the gRPC request
    /// has no field for it.
    /// </summary>
    public static ListItemsRequestGrpc<TFiltersGrpc, TIdentifier> ToGrpcModel<TIdentifier, TFiltersGrpc, TFilters>(
        this ListItemsParamsViewModel<TFilters, TIdentifier> request,
        Func<TFilters, TFiltersGrpc> viewModelToGrpcModelFiltersConversion,
        Func<int, int> toOrderByEnumConversion)
        where TFiltersGrpc : IFilters
        where TFilters : IFilters
    {
        ListItemsRequestGrpc<TFiltersGrpc, TIdentifier> grpcRequest = new();

        grpcRequest.Pagination = request.Pagination is null ? null : new()
        {
            Page = request.Pagination.Page,
            Limit = request.Pagination.Limit,
            Overscan = request.Pagination.Overscan
        };
        grpcRequest.DisplayParams = request.DisplayParams?.ToGrpcModel(viewModelToGrpcModelFiltersConversion, toOrderByEnumConversion);
        grpcRequest.EntityIds = request.EntityIds;
        grpcRequest.AdditionalEntityMask = request.AdditionalEntityMask;

        return grpcRequest;
    }

    #endregion Public Methods
}
