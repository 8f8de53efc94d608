/*
 * Data holder for a document type: id, code, description and entity mappings.
 */
namespace ZalsaTro.Shared.ViewModels;

public class DocumentTypeDataViewModel
{
    public int DocumentTypeId { get; set; }
    public string Code { get; set; }
    public string Description { get; set; }
    public EntityMappingDataViewModel[] Mappings { get; set; } = Array.Empty<EntityMappingDataViewModel>();
}
