namespace Telvevan.Common.Threading;

/// <summary>
/// Limits how often an operation may run: a caller waits for a free slot in the current window.
/// </summary>
public interface IRateLimitChecker
{
    /// <summary>
    /// Waits until a slot of the named limit is free and takes it.
    /// </summary>
    Task AcquireSlotAsync(string name, CancellationToken cancellationToken);

    /// <summary>
    /// Starts a new window of the given length that allows <paramref name="limit"/> slots.
    /// </summary>
    Task SetCurrentWindowAsync(string name, TimeSpan interval, int limit, CancellationToken cancellationToken);
}
