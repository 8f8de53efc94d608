/*
 * Registers a SQLite-backed context and its migration manager. It builds RenbetiaDbContextOptions
 * and lets the caller adjust them. It then hands them to AddHexeDbContext along with a callback
 * that configures the EF Core options builder. That callback selects the SQLite provider for the
 * given connection string and swaps in a custom convention set builder.
 */
using System.Diagnostics.CodeAnalysis;
using Telvevan.Database.DependencyInjection;
using Telvevan.Database.Sqlite.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Conventions.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.Database.Sqlite.DependencyInjection;

public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Registers a <see cref="RenbetiaDbContext"/> and its associated services in the specified service collection.
    /// </summary>
    public static IServiceCollection AddRenbetiaSqliteDbContext<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicProperties)] TContext, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors)] TMigrationManager>(
        this IServiceCollection services,
        string connectionString,
        Action<RenbetiaDbContextOptions>? configure = default
    )
        where TContext : RenbetiaDbContext
        where TMigrationManager : RenbetiaSqliteDatabaseMigrationManager<TContext>
    {
        var options = new RenbetiaDbContextOptions();
        // A null configure leaves the options at their defaults. The delegate runs before
        // registration, so AddHexeDbContext sees its changes.
        configure?.Invoke(options);

        // The lambda is passed on rather than run here. It captures connectionString and options
        // for later use.
        services.AddHexeDbContext<TContext, TMigrationManager>(options, dbContextOptionsBuilder => SetupDbContextOptions(dbContextOptionsBuilder, connectionString, options));

        return services;
    }


    private static void SetupDbContextOptions(DbContextOptionsBuilder dbContextOptionsBuilder, string connectionString, RenbetiaDbContextOptions options)
    {
        dbContextOptionsBuilder.UseSqlite(connectionString,
            sqliteDbContextOptions =>
            {
            });
        // Replacing IProviderConventionSetBuilder makes the model use the convention set produced
        // by RenbetiaSqliteRemoveFKIndexAutoGenerationSetBuilder instead of the default SQLite
        // one.
        dbContextOptionsBuilder.ReplaceService<IProviderConventionSetBuilder, RenbetiaSqliteRemoveFKIndexAutoGenerationSetBuilder>();
    }
}
