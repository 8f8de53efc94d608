/*
 * Data holder for a building: id, code, description and entity mappings, which start empty.
 */
namespace ZalsaTro.Shared.ViewModels;

public class BuildingDataViewModel
{
    public int BuildingId { get; set; }
    public string Code { get; set; }
    public string Description { get; set; }
    public EntityMappingDataViewModel[] Mappings { get; set; } = Array.Empty<EntityMappingDataViewModel>();
}
