/*
 * Identifies one entity by its long id and entity type within a request context, with the same
 * fields as the deletion parameters.
 */
using Telvevan.Common.Models;
using Telvevan.MVVM.Enums;

namespace Telvevan.MVVM.Models
{
    public class PrepareEntityForDeleteParams
    {
        public ContextParams ContextParams { get; set; }
        public long EntityId { get; set; }
        public EntityDeletionEntityType EntityType { get; set; }
    }
}
