/*
 * Result holding mapping configurations, an empty array when none are set.
 */
namespace Telvevan.Entity.Mappings.Models;

public class GetEntityMappingsConfigurationData
{
    public EntityMappingConfiguration[] EntityMappings { get; set; } = [];
}
