/*
 * Compact JSON form of one mapping's value, with metadata (id, description, type, subtype, value
 * kind) and the value itself in StringValue, BoolValue or ConfigValue. For change checking,
 * EntityMappingId is the discriminator and only those three value members are marked.
 */
using System.Text.Json.Serialization;
using Telvevan.CheckChanges;
using Telvevan.Entity.Mappings.Enums;

namespace Telvevan.Entity.Mappings.Models;

[CheckChangesContract]
public partial class EntityMappingSerializableValue : ICheckableForChanges<EntityMappingSerializableValue>
{
    /// <summary>
    /// The short names are the JSON keys, so renaming one leaves JSON written under the old key
    /// unread into this property.
    /// </summary>
    [JsonPropertyName("emid")]
    [CheckChangesDiscriminatorMember]
    public int EntityMappingId { get; set; }
    
    [JsonPropertyName("d")]
    public string? Description { get; set; }
    
    [JsonPropertyName("t")]
    public EntityMappingType? Type { get; set; }
    
    [JsonPropertyName("st")]
    public EntityMappingSubType? SubType { get; set; }
    
    [JsonPropertyName("vt")]
    public EntityMappingValueType ValueType { get; set; }
    
    [JsonPropertyName("sv")]
    [CheckChangesMember]
    public string? StringValue { get; set; }
    
    [JsonPropertyName("bv")]
    [CheckChangesMember]
    public bool? BoolValue { get; set; }
    
    [JsonPropertyName("cv")]
    [CheckChangesMember]
    public string? ConfigValue { get; set; }
}
