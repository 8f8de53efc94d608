/*
 * Names the company, entity id and entity type whose mapping values a delete request targets.
 */
using Telvevan.Entity.Mappings.Enums;

namespace Telvevan.Entity.Mappings.Models;

public class DeleteEntityMappingValuesParams
{
    public int CompanyId { get; set; }
    public long EntityId { get; set; }
    public EntityMappingEntityType EntityType { get; set; }
}
