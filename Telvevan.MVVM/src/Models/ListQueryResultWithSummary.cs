/*
 * A mutable class holding a result query and a total count, plus a TSummary.
 */
namespace Telvevan.MVVM.Models
{
    public class ListQueryResultWithSummary<TEntity, TSummary>
    {
        public IQueryable<TEntity> ResultQuery { get; set; }
        public int TotalCount { get; set; }
        public TSummary Summary { get; set; }
    }
}
