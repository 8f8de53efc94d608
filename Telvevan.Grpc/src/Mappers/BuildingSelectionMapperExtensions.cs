/*
 * Converts the gRPC building-selection messages, both the multi-building and single-building
 * forms, into manager models. Each copies the selected id or ids and the no-building flag field
 * for field.
 */
using Telvevan.Grpc.Models;
using Telvevan.MVVM.Models;

namespace Telvevan.Grpc.Mappers;

public static class BuildingSelectionMapperExtensions
{
    public static BuildingMultiSelection ToManagerModel(this BuildingMultiSelectionGrpc buildingSelection)
    {
        return new BuildingMultiSelection
        {
            BuildingsIds = buildingSelection.BuildingsIds, IsNoBuildingSelected = buildingSelection.IsNoBuildingSelected
        };
    }

    public static BuildingSingleSelection ToManagerModel(this BuildingSingleSelectionGrpc buildingSelection)
    {
        return new BuildingSingleSelection
        {
            BuildingId = buildingSelection.BuildingId, IsNoBuildingSelected = buildingSelection.IsNoBuildingSelected
        };
    }
}
