/*
 * Base Entity Framework Core context that sets a fixed order for model building and disposes the
 * entities held in registered sets. Subclasses configure the model in OnConfigureModelBuilder,
 * then the RemoveForeignKeysOnDeleteCascade extension runs, then the optional
 * OnModelBuilderConfigured hook. Dispose and DisposeAsync walk the registered sets before the base
 * context is torn down.
 */
using System.Diagnostics.CodeAnalysis;
using Telvevan.Database.Extensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Telvevan.Database;

public abstract class RenbetiaDbContext : DbContext
{
    /// <summary>
    /// Each factory reads the set's Local view only when it is called, so disposal covers the
    /// entities tracked at dispose time, not those tracked at registration.
    /// </summary>
    private readonly List<Func<IEnumerable<IDisposable>>> _dbSetsLocalToDisposeFactories = [];

    protected RenbetiaDbContext(DbContextOptions options) : base(options)
    {
    }

    [MemberNotNullWhen(true, nameof(CurrentTransaction))]
    public bool HasActiveTransaction => CurrentTransaction is not null;

    public IDbContextTransaction? CurrentTransaction => Database.CurrentTransaction;

    public override void Dispose()
    {
        // Entities are disposed first, so their Local views are read before the base context is
        // disposed.
        DisposeEntities();

        base.Dispose();
        GC.SuppressFinalize(this);
    }

    public override async ValueTask DisposeAsync()
    {
        DisposeEntities();

        await base.DisposeAsync();
        GC.SuppressFinalize(this);
    }

    protected void RegisterDbSetForDispose<T>(DbSet<T> dbSet) where T : class, IDisposable =>
        _dbSetsLocalToDisposeFactories.Add(() => dbSet.Local);

    protected sealed override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        OnConfigureModelBuilder(modelBuilder);

        // This runs between the two subclass hooks, so OnModelBuilderConfigured sees the model
        // after the extension has been applied.
        modelBuilder.RemoveForeignKeysOnDeleteCascade();

        OnModelBuilderConfigured(modelBuilder);
    }

    protected abstract void OnConfigureModelBuilder(ModelBuilder modelBuilder);

    protected virtual void OnModelBuilderConfigured(ModelBuilder modelBuilder)
    {
    }

    private void DisposeEntities()
    {
        foreach (Func<IEnumerable<IDisposable>> dbSetsLocalToDisposeFactory in _dbSetsLocalToDisposeFactories)
            foreach (IDisposable dbSetLocalToDispose in dbSetsLocalToDisposeFactory())
                dbSetLocalToDispose.Dispose();

        // Because the list is cleared, a second Dispose call finds no factories and disposes
        // nothing again.
        _dbSetsLocalToDisposeFactories.Clear();
    }
}
