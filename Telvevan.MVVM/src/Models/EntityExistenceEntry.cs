/*
 * Groups long entity ids, empty by default, under one entity-existence type.
 */
using Telvevan.MVVM.Enums;

namespace Telvevan.MVVM.Models
{
    public class EntityExistenceEntry
    {
        public EntityExistenceEntityType EntityType { get; set; }
        public long[] EntityIds { get; set; } = [];
    }
}
