/*
 * Result holding mappings with their values, plus an array of company entity ids.
 */
namespace Telvevan.Entity.Mappings.Models;

public class GetMultipleEntityMappingsData
{
    public MultipleEntityMapping[] EntityMappings { get; set; } = [];
    public int[] CompanyEntityIds { get; set; } = [];
}
