/*
 * Adds, updates or removes one mapping value for an entity, naming the mapping by type and
 * optional subtype; a single choice id only.
 */
using Telvevan.Entity.Mappings.Enums;

namespace Telvevan.Entity.Mappings.Models;

public class UpdateEntityMappingValueParams
{
    public int CompanyId { get; set; }
    public long EntityId { get; set; }
    public EntityMappingEntityType EntityType { get; set; }
    public EntityMappingType Type { get; set; }
    public EntityMappingSubType? SubType { get; set; }
    public EntityMappingUpdateType UpdateType { get; set; }
    public string? StringValue { get; set; }
    public bool? BoolValue { get; set; }
    public int? ConfigurationValueId { get; set; }
}
