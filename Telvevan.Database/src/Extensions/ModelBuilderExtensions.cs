/*
 * Switches every cascading foreign key in the model to NoAction, except ownership links, because
 * owned types live and die with their owner. Deleting a principal then no longer removes its
 * dependents in the database.
 */
namespace Telvevan.Database.Extensions;

using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

public static class ModelBuilderExtensions
{
    public static void RemoveForeignKeysOnDeleteCascade(this ModelBuilder modelBuilder)
    {
        foreach (var foreignKey in modelBuilder.Model.GetEntityTypes()
                                               .SelectMany(entityType => entityType.GetForeignKeys())
                                               .Where(foreignKey => !foreignKey.IsOwnership && foreignKey.DeleteBehavior == DeleteBehavior.Cascade))
        {
            foreignKey.DeleteBehavior = DeleteBehavior.NoAction;
        }
    }
}
