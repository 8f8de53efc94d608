/*
 * Requests configuration values by id; the id array starts empty.
 */
namespace Telvevan.Entity.Mappings.Models;

public class GetEntityMappingConfigurationValuesParams
{
    public int[] ConfigurationValueIds { get; set; } = [];
}
