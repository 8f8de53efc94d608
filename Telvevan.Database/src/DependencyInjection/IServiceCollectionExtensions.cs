/*
 * Registers a RenbetiaDbContext subclass with dependency injection, either pooled or not. It also
 * registers the context's migration manager and a scoped ResilientDbContextTransaction built from
 * that same context. When enabled, it adds an EF Core health check. Both registration paths go
 * through SetupDbContextOptions, which applies the thread-safety setting and the UTC date
 * interceptor before the caller's own configuration.
 */
namespace Telvevan.Database.DependencyInjection;

using System;
using System.Diagnostics.CodeAnalysis;
using Telvevan.Database.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Logging;

public static class IServiceCollectionExtensions
{
    public static IServiceCollection AddHexeDbContext<
        [DynamicallyAccessedMembers(LinkerFlags.EFCORE)] TContext,
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors)] TMigrationManager>(
        this IServiceCollection services, RenbetiaDbContextOptions options, Action<DbContextOptionsBuilder> configureDbContextOptions)
        where TContext : RenbetiaDbContext
        where TMigrationManager : class, IDatabaseMigrationManager<TContext>
    {
        // Pooled contexts are reset and reused up to ContextPoolSize, so the context must not keep
        // per-request state in its own fields.
        if (options.EnableContextPool)
        {
            services.AddDbContextPool<TContext>(dbContextOptionsBuilder =>
            {
                SetupDbContextOptions(options, dbContextOptionsBuilder, configureDbContextOptions);
            }, options.ContextPoolSize);
        }
        else
        {
            services.AddDbContext<TContext>(dbContextOptionsBuilder =>
            {
                SetupDbContextOptions(options, dbContextOptionsBuilder, configureDbContextOptions);
            });
        }

        services.AddScoped<IDatabaseMigrationManager<TContext>, TMigrationManager>();
        // The transaction resolves the scoped context, so it wraps the instance the rest of the
        // scope uses; the logger factory is optional.
        services.AddScoped(serviceProvider => ResilientDbContextTransaction.New(serviceProvider.GetRequiredService<TContext>(), serviceProvider.GetService<ILoggerFactory>()));
        if (options.EnableHealthChecks)
        {
            // The check is named after the context type and tagged "ready" so readiness probes
            // filtering on that tag include it.
            services.AddHealthChecks()
                    .AddDbContextCheck<TContext>(
                        name: typeof(TContext).Name,
                        tags: ["ready"]);
        }

        return services;
    }

    private static void SetupDbContextOptions(RenbetiaDbContextOptions options, DbContextOptionsBuilder dbContextOptionsBuilder,
        Action<DbContextOptionsBuilder> configureDbContextOptions)
    {
        dbContextOptionsBuilder.EnableThreadSafetyChecks(options.EnableThreadSafetyChecks);

        dbContextOptionsBuilder.AddInterceptors(new DateTimeUtcQueryCommandInterceptor());

        // The caller's action runs last, so it can override the thread-safety setting; any
        // interceptors it adds follow the UTC one.
        configureDbContextOptions(dbContextOptionsBuilder);
    }
}
