/*
 * Pairs a result IQueryable with a total count in an immutable struct.
 */
namespace Telvevan.MVVM.Models
{
    public readonly struct ListQueryResult<TEntity>
    {
        public IQueryable<TEntity> ResultQuery { get; init; }
        public int TotalCount { get; init; }
    }
}
