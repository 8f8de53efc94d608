/*
 * A selectable configuration value, with its id, text, optional description and an obsolete flag.
 */
namespace Telvevan.Entity.Mappings.Models;

public class EntityMappingConfigurationValue
{
    public int EntityMappingConfigurationValueId { get; set; }
    public string Value { get; set; }
    public string? Description { get; set; }
    public bool IsObsolete { get; set; }
}
