/*
 * Holds one entity's value for a mapping, in whichever field suits the mapping's value kind, and
 * renders it as text.
 */
using Telvevan.Entity.Mappings.Enums;

namespace Telvevan.Entity.Mappings.Models;

public class EntityMappingValue
{
    public int EntityMappingValueId { get; set; }
    public long EntityId { get; set; }
    public string? StringValue { get; set; }
    public bool? BoolValue { get; set; }
    
    public EntityMappingConfigurationValue? Value { get; set; }
    public EntityMappingConfigurationValue[]? Values { get; set; }

    /// <summary>
    /// String and MultipleStrings return StringValue, SingleChoice the chosen value's text, Boolean
    /// "True" or "False"; MultipleChoices gives null. Boolean needs BoolValue set, since reading
    /// Value on a null bool? throws InvalidOperationException.
    /// </summary>
    public string? GetValueAsString(EntityMappingValueType entityMappingValueType)
    {
        return entityMappingValueType switch
        {
            EntityMappingValueType.String => StringValue,
            EntityMappingValueType.SingleChoice => Value?.Value,
            EntityMappingValueType.MultipleStrings => StringValue,
            EntityMappingValueType.Boolean => BoolValue!.Value.ToString(),
            _ => null
        };
    }
}
