/*
 * Maps currency lookup items from manager to gRPC to view model, and currency filters from view
 * model to gRPC to manager. Each step copies fields one to one.
 */
using Telvevan.Grpc.Models;
using Telvevan.MVVM.Models;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Grpc.Mappers;

public static class CurrencyMapperExtensions
{
    /// <summary>
    /// CurrencyId becomes the view model's Id, while Precision and Symbol pass through unchanged.
    /// </summary>
    public static CurrencyLookupItemViewModel ToViewModel(this CurrencyLookupItemGrpc source)
    {
        return new CurrencyLookupItemViewModel
        {
            Id = source.CurrencyId,
            Name = source.Name,
            Precision = source.Precision,
            Symbol = source.Symbol
        };
    }

    public static CurrencyLookupItemGrpc ToGrpcModel(this CurrencyLookupItem source)
    {
        return new CurrencyLookupItemGrpc
        {
            CurrencyId = source.CurrencyId,
            Name = source.Name,
            Precision = source.Precision,
            Symbol = source.Symbol
        };
    }

    /// <summary>
    /// Only SearchText crosses the wire for currency filters, in both directions.
    /// </summary>
    public static CurrencyFiltersGrpc ToGrpcModel(this CurrencyFiltersViewModel source)
    {
        return new CurrencyFiltersGrpc
        {
            SearchText = source.SearchText,
        };
    }
    
    public static CurrencyFilters ToManagerModel(this CurrencyFiltersGrpc source)
    {
        return new CurrencyFilters
        {
            SearchText = source.SearchText,
        };
    }
}
