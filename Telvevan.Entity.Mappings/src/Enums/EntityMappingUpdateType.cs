/*
 * Tells an update request whether to add or update a value, or to remove it.
 */
namespace Telvevan.Entity.Mappings.Enums;

public enum EntityMappingUpdateType
{
    AddOrUpdate = 1,
    Remove = 2
}
