/*
 * Runs numbered migrations and records which ones have run as a bit set kept in the database.
 * Subclasses supply the Migrations dictionary and the three hooks that create, read and write the
 * version bytes. ApplyMigrationsAsync opens the context's connection if needed and prepares the
 * version storage. It reads the bytes, then runs each migration whose bit is clear, doing so
 * inside a transaction that also writes the updated bytes. With updateVersionOnly set, it only
 * marks the missing bits.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Telvevan.Database.Migrations;

public abstract class HexeDatabaseMigrationManager<TContext, TConnection, TCommand, TCommandParameter> : IDatabaseMigrationManager<TContext>
    where TContext : DbContext
    where TConnection : DbConnection
    where TCommand : DbCommand
    where TCommandParameter : DbParameter
{
    private readonly TContext _context;
    protected readonly ILogger _logger;

    /// <summary>
    /// Keys are migration numbers counted from 1, and number n maps to bit (n-1)%8 of byte (n-1)/8
    /// in the version bytes.
    /// </summary>
    public abstract Dictionary<int, IDatabaseMigration<TConnection>> Migrations { get; set; }

    public HexeDatabaseMigrationManager(TContext context, ILogger logger)
    {
        _context = context;
        _logger = logger;
    }

    protected abstract ValueTask SetupDatabaseVersionAsync(TConnection dbConnection, CancellationToken cancellationToken);
    protected abstract ValueTask<byte[]> GetDatabaseVersionAsync(TConnection dbConnection, CancellationToken cancellationToken);
    protected abstract ValueTask SetDatabaseVersionAsync(TConnection dbConnection, byte[] version, CancellationToken cancellationToken);

    public ValueTask ApplyMigrationsAsync(CancellationToken cancellationToken) => ApplyMigrationsAsync(false, cancellationToken);
    public async ValueTask ApplyMigrationsAsync(bool updateVersionOnly, CancellationToken cancellationToken)
    {
        var contextName = typeof(TContext).Name;

        // The cast requires the provider's connection to be of type TConnection, otherwise it
        // throws; the connection is opened only when needed and is not closed here.
        var dbConnection = (TConnection)_context.Database.GetDbConnection();

        if (dbConnection.State != ConnectionState.Open)
        {
            await dbConnection.OpenAsync(cancellationToken);
        }

        await SetupDatabaseVersionAsync(dbConnection, cancellationToken);

        _logger.LogInformation("[{context}] Database version setup completed.", contextName);

        var currentVersion = await GetDatabaseVersionAsync(dbConnection, cancellationToken);

        if (updateVersionOnly)
        {
            _logger.LogInformation("[{context}] Requested version update only. Migrations will be skipped.", contextName);
        }

        foreach (var migration in Migrations)
        {
            // migration number:
            var decimalValue = migration.Key;

            // the index of byte[] array where that bit is contained:
            var byteArrayIndex = (int)Math.Floor((decimalValue - 1.0) / 8.0);

            // the byte value indicating the bit (eg: 32 for 000 0100 000):
            var bitDecimalValue = (byte)Math.Pow(2.0, (decimalValue - 1) % 8.0);

            // Missing bytes are added as zeros, so migrations beyond the stored length count as
            // not applied.
            if (byteArrayIndex >= currentVersion.Length)
            {
                // that migration does not exist in currentVersion
                Array.Resize(ref currentVersion, byteArrayIndex + 1);
            }

            if ((currentVersion[byteArrayIndex] & bitDecimalValue) != bitDecimalValue)
            {
                // if migration is not already applyed:
                if (!updateVersionOnly)
                {
                    // The stopwatch is stopped before the version write, so the logged time covers
                    // only the migration itself.
                    var sw = Stopwatch.StartNew();

                    // create transaction:
                    using var transaction = await dbConnection.BeginTransactionAsync(cancellationToken);
                    {
                        // apply migration:
                        await migration.Value.ApplyMigrationAsync(dbConnection, cancellationToken);

                        sw.Stop();

                        // update DatabaseVersion:
                        currentVersion[byteArrayIndex] = (byte)(currentVersion[byteArrayIndex] | bitDecimalValue);
                        // The version is written before the commit, so if either the migration or
                        // this write throws, the transaction is disposed without committing.
                        await SetDatabaseVersionAsync(dbConnection, currentVersion, cancellationToken);

                        // commit migration:
                        await transaction.CommitAsync(cancellationToken);

                        _logger.LogInformation("[{context}] '({migrationVersion}) {migration}' migration applied in {elapsed}ms.",
                            typeof(TContext).Name,
                            migration.Key,
                            migration.Value.GetType().Name,
                            sw.ElapsedMilliseconds);
                    }
                }
                else
                {
                    // Each missing bit is written as soon as it is set, one write for each
                    // unmarked migration.
                    currentVersion[byteArrayIndex] = (byte)(currentVersion[byteArrayIndex] | bitDecimalValue);
                    await SetDatabaseVersionAsync(dbConnection, currentVersion, cancellationToken);

                    _logger.LogInformation("[{context}] Updated database version.", typeof(TContext).Name);
                }
            }
        }
    }
}
