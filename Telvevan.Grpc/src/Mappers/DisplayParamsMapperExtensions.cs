/*
 * Converts display parameters, meaning ordering, grouping and filters, between the gRPC, manager
 * and view-model layers. Filters are generic, so each caller passes a delegate that converts its
 * own filter type. Order-by ids can be remapped by a second delegate, and the overloads without
 * one pass the identity. In the gRPC-to-manager and view-model-to-gRPC directions, a null source
 * yields a new, empty parameters object.
 */
using Telvevan.Grpc.Models;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.Models;
using Telvevan.MVVM.ViewModels;
using GrpcModelOrderBy = Telvevan.Grpc.Models.OrderByGrpc;

using ManagerModelOrderBy = Telvevan.MVVM.Models.OrderBy;

using ViewModelOrderBy = Telvevan.MVVM.ViewModels.OrderByViewModel;

namespace Telvevan.Grpc.Mappers;

public static class DisplayParamsMapperExtensions
{
    /// <summary>
    /// Passing id =&gt; id keeps each order-by id at the same number it had on the wire.
    /// </summary>
    public static DisplayParams<TFilters> ToManagerModel<TFiltersGrpc, TFilters>(this DisplayParamsGrpc<TFiltersGrpc> displayParamsGrpc, Func<TFiltersGrpc, TFilters> grpcToManagerModelFiltersConversion)
        where TFiltersGrpc : IFilters
        where TFilters : IFilters
    {
        return displayParamsGrpc.ToManagerModel(grpcToManagerModelFiltersConversion, id => id);
    }
    
    /// <summary>
    /// Builds the result step by step: order-by entries go through the id conversion, GroupBy is
    /// copied, and filters go through the caller's delegate.
    /// </summary>
    public static DisplayParams<TFilters> ToManagerModel<TFiltersGrpc, TFilters>(this DisplayParamsGrpc<TFiltersGrpc> displayParamsGrpc, 
        Func<TFiltersGrpc, TFilters> grpcToManagerModelFiltersConversion, Func<int, int> toOrderByEnumConversion)
        where TFiltersGrpc : IFilters
        where TFilters : IFilters
    {
        var result = new DisplayParams<TFilters>();

        // A null source returns a fresh DisplayParams instead of null, so callers can read its
        // properties without a null check.
        if (displayParamsGrpc is null)
            return result;
        
        // A null or empty OrderBy leaves result.OrderBy at the DisplayParams default. For example,
        // [{Id:2, IsDesc:true}] with conversion id => id + 1 gives one ManagerModelOrderBy(3,
        // true).
        if (displayParamsGrpc.OrderBy is { Length: > 0 })
        {
            result.OrderBy = displayParamsGrpc.OrderBy.Select(
                orderBy => new ManagerModelOrderBy(toOrderByEnumConversion(orderBy.Id), orderBy.IsDesc)).ToArray();
        }

        result.GroupBy = displayParamsGrpc.GroupBy;

        // The filter delegate is called only when filters are present, so conversion functions
        // never receive null.
        if (displayParamsGrpc.Filters is not null) 
            result.Filters = grpcToManagerModelFiltersConversion(displayParamsGrpc.Filters);

        return result;
    }
    
    /// <summary>
    /// Uses the identity conversion, so view-model order-by ids are sent unchanged.
    /// </summary>
    public static DisplayParamsGrpc<TFiltersGrpc> ToGrpcModel<TFilters, TFiltersGrpc>(this DisplayParamsViewModel<TFilters> displayParamsViewModel, 
        Func<TFilters, TFiltersGrpc> viewModelToGrpcFiltersConversion)
        where TFiltersGrpc : IFilters
        where TFilters : IFilters
    {
        return displayParamsViewModel.ToGrpcModel(viewModelToGrpcFiltersConversion, id => id);
    }
    
    public static DisplayParamsGrpc<TFiltersGrpc> ToGrpcModel<TFilters, TFiltersGrpc>(this DisplayParamsViewModel<TFilters> displayParamsViewModel, 
        Func<TFilters, TFiltersGrpc> viewModelToGrpcFiltersConversion, Func<int, int> toOrderByEnumConversion)
        where TFiltersGrpc : IFilters
        where TFilters : IFilters

    {
        var result = new DisplayParamsGrpc<TFiltersGrpc>();

        // A null view model yields an empty gRPC parameters object rather than null.
        if (displayParamsViewModel is null)
            return result;
        
        if (displayParamsViewModel.OrderBy is { Length: > 0 })
        {
            // Each entry becomes a new gRPC OrderBy whose Id has passed through the conversion and
            // whose IsDesc is copied.
            result.OrderBy = displayParamsViewModel.OrderBy.Select(orderBy => new GrpcModelOrderBy()
               { Id = toOrderByEnumConversion(orderBy.Id), IsDesc = orderBy.IsDesc }).ToArray();
        }

        result.GroupBy = displayParamsViewModel.GroupBy;

        if (displayParamsViewModel.Filters is not null) 
            result.Filters = viewModelToGrpcFiltersConversion(displayParamsViewModel.Filters);

        return result;
    }
    
    /// <summary>
    /// Order-by ids are copied without remapping. A null OrderBy stays null, whereas an empty array
    /// becomes an empty array. Null filters become default(TFilters) instead of calling the
    /// delegate.
    /// </summary>
    public static DisplayParamsViewModel<TFilters> ToViewModel<TFiltersGrpc, TFilters>(this DisplayParamsGrpc<TFiltersGrpc> displayParamGrpc, Func<TFiltersGrpc, TFilters> grpcToViewModelFiltersConversion)
        where TFiltersGrpc : IFilters
        where TFilters : IFilters
    {
        return new DisplayParamsViewModel<TFilters>
        {
            OrderBy = displayParamGrpc.OrderBy?.Select(orderBy => new ViewModelOrderBy 
                { 
                    Id = orderBy.Id, 
                    IsDesc = orderBy.IsDesc 
                })
                .ToArray(),
            
            GroupBy = displayParamGrpc.GroupBy,
            
            Filters = displayParamGrpc.Filters == null ? default : grpcToViewModelFiltersConversion(displayParamGrpc.Filters)
        };
    }
}
