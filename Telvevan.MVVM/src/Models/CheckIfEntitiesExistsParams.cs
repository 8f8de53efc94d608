using Telvevan.Common.Models;

namespace Telvevan.MVVM.Models
{
    /// <summary>
    /// Entity ids to check for existence, grouped by entity type; starts empty.
    /// </summary>
    public class CheckIfEntitiesExistsParams
    {
        public ContextParams ContextParams { get; set; }
        public EntityExistenceEntry[] Entries { get; set; } = [];
    }
}
