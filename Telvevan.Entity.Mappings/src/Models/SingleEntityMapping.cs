/*
 * A mapping configuration joined with one entity's value, held as text, a boolean, one choice id
 * or several choice ids; those four value fields are the members marked for change checking.
 */
using System.Text.Json.Serialization;
using Telvevan.CheckChanges;

namespace Telvevan.Entity.Mappings.Models;

[CheckChangesContract]
public partial class SingleEntityMapping : EntityMappingConfiguration
{
    public int EntityMappingValueId { get; set; }
    
    [CheckChangesMember]
    public string? StringValue { get; set; }
    
    [CheckChangesMember]
    public bool? BoolValue { get; set; }
    
    [CheckChangesMember]
    public int? ConfigurationValueId { get; set; }
    
    [CheckChangesMember]
    public int[] ConfigurationValueIds { get; set; } = [];
}
