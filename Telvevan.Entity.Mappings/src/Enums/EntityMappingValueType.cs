/*
 * Kinds of value a mapping holds; String is 0, so an unset field defaults to it.
 */
namespace Telvevan.Entity.Mappings.Enums;

public enum EntityMappingValueType
{
    
    String = 0,
    SingleChoice = 1,
    MultipleStrings = 2,
    MultipleChoices = 3,
    Boolean = 4
}
