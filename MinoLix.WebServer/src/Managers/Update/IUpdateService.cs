namespace MinoLix.WebServer.Managers.Update;

public interface IUpdateService
{
    /// <summary>
    /// Stores an update so a later TryApplyPendingUpdateAsync call can apply it.
    /// </summary>
    void SetPendingUpdate(UpdateInfo pendingUpdate);

    /// <summary>
    /// Null means no update is pending.
    /// </summary>
    UpdateInfo? GetPendingUpdate();

    /// <summary>
    /// Applies the pending update if there is one.
    /// </summary>
    Task<bool> TryApplyPendingUpdateAsync(CancellationToken cancellationToken);

    Task ApplyUpdateAsync(UpdateInfo update, CancellationToken cancellationToken);
}
