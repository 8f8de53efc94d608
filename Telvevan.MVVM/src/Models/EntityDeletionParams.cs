/*
 * Identifies one entity to delete by its long id and entity type, within a request context.
 */
using Telvevan.Common.Models;
using Telvevan.MVVM.Enums;

namespace Telvevan.MVVM.Models
{
    public class EntityDeletionParams
    {
        public ContextParams ContextParams { get; set; }
        public long EntityId { get; set; }
        public EntityDeletionEntityType EntityType { get; set; }
    }
}
