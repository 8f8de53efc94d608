/*
 * Carries an edit request: company, entity and entity type, plus the mappings to apply, which
 * start empty rather than null.
 */
using Telvevan.Entity.Mappings.Enums;

namespace Telvevan.Entity.Mappings.Models;

public class EditEntityMappingParams
{
    public int CompanyId { get; set; }
    public long EntityId { get; set; }
    public EntityMappingEntityType EntityType { get; set; }
    public SingleEntityMapping[] EntityMappings { get; set; } = [];
}
