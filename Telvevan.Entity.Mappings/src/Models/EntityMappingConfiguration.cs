/*
 * Describes one configured mapping: its type and subtype, the kind of value it holds, an optional
 * link to another mapping and value, a lock flag and its selectable values. EntityMappingId is the
 * change-check discriminator and Description the one member marked for checking.
 */
using Telvevan.CheckChanges;
using Telvevan.Entity.Mappings.Enums;

namespace Telvevan.Entity.Mappings.Models;

[CheckChangesContract]
public partial class EntityMappingConfiguration : ICheckableForChanges<EntityMappingConfiguration>
{
    [CheckChangesDiscriminatorMember]
    public int EntityMappingId { get; set; }
    
    [CheckChangesMember]
    public string? Description { get; set; }
    
    public EntityMappingType? Type { get; set; }
    
    public EntityMappingSubType? SubType { get; set; }
    
    public int? DependsOnEntityMappingId { get; set; }
    
    public string? DependsOnValue { get; set; }
    
    public EntityMappingValueType ValueType { get; set; }
    
    public bool IsLocked { get; set; }
    /// <summary>
    /// Starts empty, so callers can enumerate it without a null check.
    /// </summary>
    public EntityMappingConfigurationValue[] ConfigurationValues { get; set; } = [];
}
