/*
 * Describes an export request: the entity type as a plain int, an output format and the column
 * ids, plus optional filters as a string, sort keys and group-by ids.
 */
using Telvevan.MVVM.Enums;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.MVVM.Models
{
    public class EntityExportParams
    {
        public required int EntityType { get; set; }
        public required EntityExportFormat Format { get; set; }
        public required int[] ColumnIds { get; set; }
        public string Filters { get; set; }
        public OrderByViewModel[] OrderBy { get; set; }
        public int[] GroupBy { get; set; }
    }
}
