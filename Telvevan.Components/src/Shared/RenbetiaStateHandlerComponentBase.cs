using Telvevan.Components.Services.ComponentState;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Shared;

/// <summary>
/// Runs the init methods itself on the first parameter set only, then restores saved state; later
/// parameter sets never reach the base lifecycle.
/// </summary>
public class RenbetiaStateHandlerComponentBase : ComponentBase, ITelleVotateHandler, IDisposable
{
    private bool _initialized;

    /// <summary>
    /// The default key is the type name, so every instance of one type shares a single stored slot
    /// unless this is overridden.
    /// </summary>
    public virtual string StoreKey => GetType().Name;
    public bool Disposed { get; private set; }


    public override Task SetParametersAsync(ParameterView parameters)
    {
        // Parameters are never assigned here, so a derived class has to read its inputs by other
        // means.
        if (!_initialized)
        {
            _initialized = true;
            return RunInitAndRestoreStateAsync();
        }

        return Task.CompletedTask;
    }
    public virtual void Dispose()
    {
        Disposed = true;
        GC.SuppressFinalize(this);
    }

    private async Task RunInitAndRestoreStateAsync()
    {
        // A synchronous exception from OnInitialized propagates before any render happens.
        OnInitialized();
        var task = OnInitializedAsync();

        // We want to trigger the first render after component has finished initializing. This
        // ensures that synchronously-completing lifecycle methods don't cause extra renders.
        //
        // If it completes synchronously (or later in the case of a continuation), TaskStatus
        // will be either RanToCompletion, Faulted or Canceled. In this case, we don't want to
        // trigger another render because E.g. cascading values _have not changed_, and there
        // is no point re-rendering descendants when their params have not changed.
        if (task.Status != TaskStatus.RanToCompletion &&
            task.Status != TaskStatus.Canceled)
        {
            // An intermediate render while the async init is still pending, so the user sees
            // something before it completes.
            StateHasChanged();

            // We always await the task regardless of the status because the task may not
            // be marked as Faulted and then this exception would go uncomputed.
            // https://github.com/dotnet/aspnetcore/blob/d928ed4273a3858c194320ac1db8e2c9bb8eeae7/src/Components/Components/src/ComponentBase.cs#L376-L385
            try
            {
                await task;
            }
            catch
            {
                // Cancellation is swallowed and still reaches the final render and the restore,
                // while any other fault is rethrown and skips both.
                if (!task.IsCanceled)
                {
                    throw;
                }
            }
        }
        StateHasChanged();

        // Start: Restore State

        if (RestoreState())
        {
            StateHasChanged();
        }

        // End: Restore State
    }

    /// <summary>
    /// Skipped after Dispose so a torn-down component does not overwrite the stored state under its
    /// key.
    /// </summary>
    protected void StoreState()
    {
        if (Disposed)
        {
            return;
        }

        TelleVotateService.StoreState(StoreKey, this);
    }
    private bool RestoreState()
    {
        if (Disposed)
        {
            return false;
        }

        return TelleVotateService.RestoreState(StoreKey, this);
    }
}
