/*
 * Copies nation lookup items and nation search filters between the MVVM types and the gRPC
 * messages, one value at a time and with no null checks.
 */
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Grpc.Mappers
{
    public static class NationMapperExtensions
    {
        /// <summary>
        /// Lookup items become view models when they come from the message and become messages when
        /// they come from manager models; Id, Name and ISOCode pass through unchanged.
        /// </summary>
        public static NationLookupItemViewModel ToViewModel(this Models.NationLookupItemGrpc source)
        {
            return new NationLookupItemViewModel
            {
                Id = source.Id,
                Name = source.Name,
                ISOCode = source.ISOCode
            };
        }

        public static Models.NationLookupItemGrpc ToGrpcModel(this Telvevan.MVVM.Models.NationLookupItem source)
        {
            return new Models.NationLookupItemGrpc
            {
                Id = source.Id,
                Name = source.Name,
                ISOCode = source.ISOCode
            };
        }

        /// <summary>
        /// Filters go from view model to message and from message to manager model, carrying only
        /// SearchText.
        /// </summary>
        public static Models.NationFiltersGrpc ToGrpcModel(this NationFiltersViewModel source)
        {
            return new Models.NationFiltersGrpc
            {
                SearchText = source.SearchText
            };
        }

        public static Telvevan.MVVM.Models.NationFilters ToManagerModel(this Models.NationFiltersGrpc source)
        {
            return new Telvevan.MVVM.Models.NationFilters
            {
                SearchText = source.SearchText
            };
        }
    }
}
