/*
 * Declares asynchronous migration application for one context type, with an overload that takes an
 * updateVersionOnly flag.
 */
namespace Telvevan.Database.Migrations;

using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

public interface IDatabaseMigrationManager<TContext>
    where TContext : DbContext
{
    ValueTask ApplyMigrationsAsync(CancellationToken cancellationToken);

    ValueTask ApplyMigrationsAsync(bool updateVersionOnly, CancellationToken cancellationToken);
}
