/*
 * Base class with an entity-type number and a permissions integer as plain values.
 */
namespace Telvevan.Database.Models;

public abstract class EntityPermissionEntityBase
{
    public int EntityType { get; set; }
    public int Permissions { get; set; }
}
