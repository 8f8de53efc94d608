using Telvevan.Database.Migrations;
using Telvevan.Database.Sqlite.Migrations;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace MinoLix.WebServer.Database
{
    /// <summary>
    /// The schema of a new database comes from EnsureCreated, which only records the version here,
    /// so the list starts empty; later schema changes are added with keys 1, 2, ...
    /// </summary>
    public class SyncDbMigrationManager : RenbetiaSqliteDatabaseMigrationManager<SyncDbContext>
    {
        public SyncDbMigrationManager(SyncDbContext context, ILogger<SyncDbMigrationManager> logger) : base(context, logger)
        {
        }

        public override Dictionary<int, IDatabaseMigration<SqliteConnection>> Migrations { get; set; } = [];
    }
}
