/*
 * Asks for one company's mapping configurations for one entity type, limited to the listed mapping
 * types.
 */
using Telvevan.Entity.Mappings.Enums;

namespace Telvevan.Entity.Mappings.Models;

public class GetEntityMappingsConfigurationParams
{
    public int CompanyId { get; set; }
    public EntityMappingEntityType EntityType { get; set; }
    public EntityMappingType[] MappingTypes { get; set; } = null!;
}
