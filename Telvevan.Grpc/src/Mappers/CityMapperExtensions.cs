/*
 * Maps city lookup items and city search filters between the manager, gRPC and view-model layers.
 * Lookup items flow from manager to gRPC to view model, and filters flow from view model to gRPC
 * to manager. Each step copies fields one to one, and only the id field and the nested nation need
 * anything beyond a plain copy.
 */
using Telvevan.Grpc.Models;
using Telvevan.MVVM.Models;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Grpc.Mappers;

public static class CityMapperExtensions
{
    /// <summary>
    /// The gRPC CityId lands in the view model's generic Id, and a null Nation stays null because
    /// the null-conditional call is skipped.
    /// </summary>
    public static CityLookupItemViewModel ToViewModel(this CityLookupItemGrpc source)
    {
        return new CityLookupItemViewModel
        {
            Id = source.CityId,
            Name = source.Name,
            Nation = source.Nation?.ToViewModel(),
            RegionName = source.RegionName,
            ProvinceName = source.ProvinceName,
            ProvinceISOCode = source.ProvinceISOCode,
            PostalCode = source.PostalCode,
            Latitude = source.Latitude,
            Longitude = source.Longitude,
            ISTATCadastralCode = source.ISTATCadastralCode,
        };
    }

    /// <summary>
    /// Mirrors ToViewModel in the manager-to-gRPC direction, with the same null handling for
    /// Nation.
    /// </summary>
    public static CityLookupItemGrpc ToGrpcModel(this CityLookupItem source)
    {
        return new CityLookupItemGrpc
        {
            CityId = source.CityId,
            Name = source.Name,
            Nation = source.Nation?.ToGrpcModel(),
            RegionName = source.RegionName,
            ProvinceName = source.ProvinceName,
            ProvinceISOCode = source.ProvinceISOCode,
            PostalCode = source.PostalCode,
            Latitude = source.Latitude,
            Longitude = source.Longitude,
            ISTATCadastralCode = source.ISTATCadastralCode,
        };
    }

    /// <summary>
    /// City filters carry only SearchText, so any other filter state on the view model is not sent
    /// over gRPC.
    /// </summary>
    public static CityFiltersGrpc ToGrpcModel(this CityFiltersViewModel source)
    {
        return new CityFiltersGrpc
        {
            SearchText = source.SearchText,
        };
    }
    
    public static CityFilters ToManagerModel(this CityFiltersGrpc source)
    {
        return new CityFilters
        {
            SearchText = source.SearchText,
        };
    }
}
