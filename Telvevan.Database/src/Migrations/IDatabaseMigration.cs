/*
 * Defines one migration step as a description plus an async action run against a provider-specific
 * DbConnection.
 */
namespace Telvevan.Database.Migrations;

using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

public interface IDatabaseMigration<TContextConnection>
    where TContextConnection : DbConnection
{
    string Description { get; }

    ValueTask ApplyMigrationAsync(TContextConnection contextConnection, CancellationToken cancellationToken);
}
