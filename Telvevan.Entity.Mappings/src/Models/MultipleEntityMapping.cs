/*
 * A mapping configuration extended with the values held by several entities.
 */
namespace Telvevan.Entity.Mappings.Models;

public class MultipleEntityMapping : EntityMappingConfiguration
{
    public EntityMappingValue[] Values { get; set; } = [];
}
