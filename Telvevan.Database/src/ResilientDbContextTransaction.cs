using System.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.Logging;

namespace Telvevan.Database;

/// <summary>
/// Validated abstraction of the <see cref="DbContext.SaveChangesAsync(CancellationToken)"/>. It can:
/// - Run the action inside a transaction with the configurable isolationLevel.
/// - Run inside a resilient execution strategy that only retries the whole transaction from scratch after a transient failure (deadlock, lost connection, ...). Retrying from scratch re-runs the action on a change tracker the failed attempt left behind, so it first checks that no pending entity from an earlier attempt survived - see the "EnsureAttemptCanRun" method.
/// - This service is reusable across all EntityFramework Db contexts.
/// </summary>
public sealed partial class ResilientDbContextTransaction
{
    private const IsolationLevel DEFAULT_TRANSACTION_ISOLATION_LEVEL = IsolationLevel.ReadCommitted;

    private const int MAX_REPORTED_ENTITIES = 10;

    private readonly RenbetiaDbContext _context;

    private readonly ILogger? _logger;

    private ResilientDbContextTransaction(RenbetiaDbContext context, ILogger? logger)
    {
        _context = context ?? throw new ArgumentNullException(nameof(context));
        _logger = logger;
    }

    public static ResilientDbContextTransaction New(RenbetiaDbContext context) => new(context, null);

    /// <summary>
    /// nameof gives the short class name, so the logger category has no namespace.
    /// </summary>
    public static ResilientDbContextTransaction New(RenbetiaDbContext context, ILoggerFactory? loggerFactory) =>
        new(context, loggerFactory?.CreateLogger(nameof(ResilientDbContextTransaction)));

    public Task<Guid> ExecuteAsync(Func<CancellationToken, Task> action, CancellationToken cancellationToken) =>
        ExecuteAsync(action, DEFAULT_TRANSACTION_ISOLATION_LEVEL, cancellationToken);

    public async Task<Guid> ExecuteAsync(Func<CancellationToken, Task> action, IsolationLevel isolationLevel,
        CancellationToken cancellationToken)
    {
        (_, Guid transactionId) = await ExecuteUnderTransactionAsync(async ct =>
        {
            await action(ct);
            // Boxes a null result so the untyped overload shares the typed path and keeps only the
            // transaction id.
            return (object?)null;
        }, isolationLevel, cancellationToken);

        return transactionId;
    }

    public Task<ResilientDbContextTransactionResult<TData>> ExecuteAsync<TData>(
        Func<CancellationToken, Task<TData>> action,
        CancellationToken cancellationToken) =>
        ExecuteAsync(action, DEFAULT_TRANSACTION_ISOLATION_LEVEL, cancellationToken);

    public async Task<ResilientDbContextTransactionResult<TData>> ExecuteAsync<TData>(
        Func<CancellationToken, Task<TData>> action,
        IsolationLevel isolationLevel,
        CancellationToken cancellationToken)
    {
        (TData data, Guid transactionId) =
            await ExecuteUnderTransactionAsync(action, isolationLevel, cancellationToken);

        return new ResilientDbContextTransactionResult<TData>
        {
            TransactionId = transactionId,
            Data = data,
        };
    }

    private Task<(TResult Result, Guid TransactionId)> ExecuteUnderTransactionAsync<TResult>(
        Func<CancellationToken, Task<TResult>> action,
        IsolationLevel isolationLevel,
        CancellationToken cancellationToken)
    {
        // A transaction the caller already started could not be retried attempt by attempt, so
        // nesting is refused before any attempt runs.
        if (_context.HasActiveTransaction)
            throw new InvalidOperationException("Context already has a transaction in progress.");

        // The very failure being retried can fire inside this method - the transaction begin, the action or the SaveChangesAsync may throw a transient connection error - so a retry must never run while the previous attempt's changes are still tracked.
        HashSet<object> pendingBeforeTransaction = new(_context.ChangeTracker.Entries()
            .Where(entry => IsPending(entry.State)).Select(entry => entry.Entity), ReferenceEqualityComparer.Instance);
        // Captured by the retried delegate, so the count carries across the strategy's calls. The
        // first attempt is 1.
        int attemptNumber = 0;

        // Each call of this delegate is one attempt. The strategy calls it again only after an
        // exception it treats as transient.
        return _context.Database.CreateExecutionStrategy().ExecuteAsync(async ct =>
        {
            attemptNumber++;

            EnsureAttemptCanRun(attemptNumber, pendingBeforeTransaction);

            // await using disposes the transaction when anything throws, which rolls it back
            // before the strategy starts another attempt.
            await using IDbContextTransaction transaction =
                await _context.Database.BeginTransactionAsync(isolationLevel, ct);

            TResult result = await action(ct);

            // Saving inside the open transaction means the commit follows only after every write
            // has succeeded.
            await _context.SaveChangesAsync(ct);

            await transaction.CommitAsync(ct);

            return (result, transaction.TransactionId);
        }, cancellationToken);
    }

    /// <summary>
    /// <see cref="IExecutionStrategy"/> only repeats the whole transaction, so every retry replays the action against the change tracker the failed attempt left behind. Added and deleted entities survive the failure and <see cref="DbContext.SaveChangesAsync(CancellationToken)"/> never cleared them, so replaying the action performs the same work twice on top of what is still tracked: a duplicate added primary key is rejected, every read-modify-write compounds, and the conflicting rows never leave the tracker. Nothing can be undone faithfully either, so pending entities from an earlier attempt that were not pending before the transaction are reported instead of silently repeated.
    /// </summary>
    private void EnsureAttemptCanRun(int attemptNumber, HashSet<object> pendingBeforeTransaction)
    {
        // The first attempt cannot inherit anything. The snapshot compares by reference, so an
        // entity that was already pending before the call never blocks a retry, even if the action
        // changed it further.
        if (attemptNumber == 1)
            return;

        EntityEntry[] pendingChanges = _context.ChangeTracker.Entries()
            .Where(entry => IsPending(entry.State) && !pendingBeforeTransaction.Contains(entry.Entity)).ToArray();

        if (pendingChanges.Length == 0)
        {
            if (_logger is not null)
                Log.RetryingTransaction(_logger, attemptNumber);

            return;
        }

        // Example: with 13 pending changes, the first 10 are listed, followed by ", and 3 more".
        string pendingChangesSummary = string.Join(", ",
            pendingChanges.Take(MAX_REPORTED_ENTITIES).Select(entry => $"{entry.Entity.GetType().Name} ({entry.State})"));

        if (pendingChanges.Length > MAX_REPORTED_ENTITIES)
            pendingChangesSummary += $", and {pendingChanges.Length - MAX_REPORTED_ENTITIES} more";

        if (_logger is not null)
            Log.RefusedTransactionRetry(_logger, attemptNumber, pendingChanges.Length, pendingChangesSummary);

        throw new InvalidOperationException($"A transient failure asked this transaction to be retried, but the previous attempt already left {pendingChanges.Length} pending change(s) on the change tracker: {pendingChangesSummary}. " +
            $"Repeating the action would apply them a second time, duplicating the entities it adds and re-applying " +
            $"every read-modify-write, so the retry was refused. The operation has to be repeated by the caller.");
    }

    /// <summary>
    /// Unchanged and Detached entries are not pending, so entities the action only read never block
    /// a retry.
    /// </summary>
    private static bool IsPending(EntityState state) => state is EntityState.Added or EntityState.Modified or EntityState.Deleted;

    private static partial class Log
    {
        [LoggerMessage(Level = LogLevel.Warning,
            Message = "Retrying the transaction after a transient failure (attempt {attemptNumber}). The change tracker holds nothing from the previous attempt, so the action can be repeated safely.")]
        public static partial void RetryingTransaction(ILogger logger, int attemptNumber);

        [LoggerMessage(Level = LogLevel.Error,
            Message = "Refused to retry the transaction after a transient failure (attempt {attemptNumber}): the previous attempt left {pendingChangesCount} pending change(s) on the change tracker ({pendingChanges}), so repeating the action could duplicate them.")]
        public static partial void RefusedTransactionRetry(ILogger logger, int attemptNumber,
            int pendingChangesCount, string pendingChanges);
    }
}

public class ResilientDbContextTransactionResult<TData>
{
    /// <summary>
    /// Id of the transaction from the attempt that committed.
    /// </summary>
    public Guid TransactionId { get; init; }

    public TData Data { get; init; } = default!;
}
