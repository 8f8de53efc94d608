/*
 * Gathers the inputs of a list query: request context, pagination, display parameters, entity ids
 * of the given identifier type, and a nullable int entity mask.
 */
using Telvevan.Common.Models;
using Telvevan.MVVM.Filters;

namespace Telvevan.MVVM.Models
{
    public class ListItemsParams<TFilters, TIdentifier> where TFilters : IFilters
    {
        public ContextParams ContextParams { get; set; }
        public Pagination Pagination { get; set; }
        public DisplayParams<TFilters> DisplayParams { get; set; }
        public TIdentifier[] EntityIds { get; set; }
        public int? AdditionalEntityMask { get; set; }
    }
}
