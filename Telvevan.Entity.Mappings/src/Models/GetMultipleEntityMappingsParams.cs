/*
 * Asks for a company's mappings of the listed types for one entity type; EntityIds is the only
 * nullable filter.
 */
using Telvevan.Entity.Mappings.Enums;

namespace Telvevan.Entity.Mappings.Models;

public class GetMultipleEntityMappingsParams
{
    public int CompanyId { get; set; }
    public EntityMappingEntityType EntityType { get; set; }
    public EntityMappingType[] MappingTypes { get; set; } = null!;
    public long[]? EntityIds { get; set; }
}
