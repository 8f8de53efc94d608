/*
 * Result pairing mappings and their values with an array of company data of a caller-chosen type.
 */
namespace Telvevan.Entity.Mappings.Models;

public class GetEntityEntityMappingsData<T>
{
    public MultipleEntityMapping[] EntityMappings { get; set; } = [];
    public T[] CompanyData { get; set; } = [];
}
