/*
 * Result list of configuration values, empty rather than null by default.
 */
namespace Telvevan.Entity.Mappings.Models;

public class GetEntityMappingConfigurationValuesData
{
    public List<EntityMappingConfigurationValue> ConfigurationValues { get; set; } = [];
}
