/*
 * Holds one shared string constant, a semicolon, named as the separator for multiple mapping
 * values.
 */
namespace Telvevan.Entity.Mappings;

public class EntityMappingConstants
{
    
    public const string MAPPING_MULTIPLE_VALUES_SEPARATOR = ";";
}
