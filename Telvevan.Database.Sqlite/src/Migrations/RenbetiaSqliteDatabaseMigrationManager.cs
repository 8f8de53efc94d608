/*
 * Stores the database version as a byte array in a one-row DbConfig table for the base migration
 * manager. SetupDatabaseVersionAsync creates the table and seeds the version row with an empty
 * array. GetDatabaseVersionAsync reads that value back, and SetDatabaseVersionAsync overwrites it.
 */
using Telvevan.Database.Migrations;
using Telvevan.Database.Sqlite.Extensions;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Telvevan.Database.Sqlite.Migrations;

public abstract class RenbetiaSqliteDatabaseMigrationManager<TContext>(TContext context, ILogger logger)
    : HexeDatabaseMigrationManager<TContext, SqliteConnection, SqliteCommand, SqliteParameter>(context, logger)
    where TContext : DbContext
{
    /// <summary>
    /// Id of the row that setup seeds and SetDatabaseVersionAsync updates.
    /// </summary>
    private const int DATABASE_VERSION_RECORD_ID = 1;

    protected sealed override async ValueTask SetupDatabaseVersionAsync(SqliteConnection dbConnection, CancellationToken cancellationToken)
    {
        await dbConnection.ExecuteNonQueryAsync(@"CREATE TABLE IF NOT EXISTS DbConfig
(
    Id INTEGER PRIMARY KEY,
    Value BLOB NOT NULL
) WITHOUT ROWID", cancellationToken);
        // The INSERT only fires when no row with this Id exists. Repeated setup calls therefore
        // keep a stored version instead of resetting it.
        await dbConnection.ExecuteNonQueryAsync(@"INSERT INTO DbConfig 
SELECT :type, :version 
WHERE NOT EXISTS (
    SELECT NULL
    FROM DbConfig
    WHERE Id = :type)", [
            command => command.CreateParameter("type", DATABASE_VERSION_RECORD_ID),
            command => command.CreateParameter("version", Array.Empty<byte>())
        ], cancellationToken);
    }

    protected sealed override async ValueTask<byte[]> GetDatabaseVersionAsync(SqliteConnection dbConnection, CancellationToken cancellationToken)
    {
        // The query has no WHERE clause and returns the first row's Value. No rows yields null,
        // which becomes an empty array, the same as a freshly seeded row.
        return (byte[]?)await dbConnection.ExecuteScalarAsync(@"SELECT Value 
FROM DbConfig", cancellationToken)
            ?? [];
    }

    protected sealed override async ValueTask SetDatabaseVersionAsync(SqliteConnection dbConnection, byte[] version, CancellationToken cancellationToken)
    {
        // If setup has not run, this UPDATE matches no row and nothing is stored.
        await dbConnection.ExecuteNonQueryAsync(@"UPDATE DbConfig 
SET Value = :version 
WHERE Id = :type", [
            command => command.CreateParameter("type", DATABASE_VERSION_RECORD_ID),
            command => command.CreateParameter("version", version),
        ], cancellationToken);
    }
}
