/*
 * Identifies one entity to fetch by a value-type id, within a request context.
 */
using Telvevan.Common.Models;

namespace Telvevan.MVVM.Models
{
    public class GetEntityParams<TIdentifier> where TIdentifier : struct
    {
        public ContextParams ContextParams { get; init; }
        public TIdentifier EntityId { get; init; }
    }
}
