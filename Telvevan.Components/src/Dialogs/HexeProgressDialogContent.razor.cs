using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Dialogs;

/// <summary>
/// Provides an updater for progress dialogs, allowing consumers to deliver progress messages to
/// the registered subscribers.
/// </summary>
/// <remarks>HexeProgressDialogUpdater is typically used in scenarios where a progress dialog needs to reflect
/// real-time updates, such as reporting percentage completion or status messages.</remarks>
public class HexeProgressDialogUpdater
{
    internal event OnProgressDialogUpdate? OnUpdate;

    /// <summary>
    /// Updates the progress dialog with the specified message.
    /// </summary>
    /// <remarks>Invoking this method raises the OnUpdate event, notifying subscribers of the latest
    /// progress message. Subscribers should not block the execution flow to allow the UI to process further
    /// updates.</remarks>
    /// <param name="message">The message to display in the progress dialog.</param>
    public void NotifyUpdate(string message)
    {
        OnUpdate?.Invoke(message);
    }
}

/// <summary>
/// Defines the content for a progress dialog that displays ongoing status and supports real-time updates.
/// </summary>
/// <remarks>
/// This component commonly builds a skeleton that represents the result that is waiting to resolve.
/// </remarks>
[OptimizeSetParameters]
public partial class HexeProgressDialogContent : RenbetiaDialogContentComponentBase, IDisposable
{
    private string? _currentMessage;

    /// <summary>
    /// Handles progress updates for progress dialog contents.
    /// An instance of this component type is the one taking care of updating
    /// its children when any of the properties of the progress dialog content is sent.
    /// </summary>
    [Parameter]
    public HexeProgressDialogUpdater? Updater { get; set; }

    /// <summary>
    /// A basic text message that will be displayed until any instance of the progress dialog
    /// content sends an update.
    /// </summary>
    [Parameter]
    public string? Message { get; set; }

    /// <summary>
    /// When set, it will be displayed instead of the default progress indicator.
    /// </summary>
    [Parameter]
    public RenderFragment? Content { get; set; }

    /// <summary>
    /// Mandatory parameter for setting the task to be waited for until remove this progress dialog and return the result.
    /// True to indicate that the dialog must resolve positively (positive button), false to indicate that it must resolve negatively (negative button).
    /// </summary>
    [Parameter, EditorRequired]
    public Task<bool>? TaskToWait { get; set; }

    /// <inheritdoc/>
    protected override void OnInitialized()
    {
        base.OnInitialized();

        _currentMessage = Message;

        if (Updater is null)
        {
            return;
        }

        // Updater is read only once, at initialization. Swapping it later leaves this subscription
        // on the old instance, and Dispose unsubscribes from whatever Updater is at that time.
        Updater.OnUpdate += Updater_OnUpdate;
    }

    /// <inheritdoc/>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        HexeDialogResultKind resultKind;
        try
        {
            // The task has to be set, because a null value makes this await throw, and that
            // exception lands in the general catch below. The dialog closes whatever the outcome.
            var result = await TaskToWait!;
            resultKind = result is true ? HexeDialogResultKind.Positive : HexeDialogResultKind.Negative;
        }
        catch (OperationCanceledException)
        {
            // A cancelled task closes the dialog with the negative result, without reporting an
            // error.
            resultKind = HexeDialogResultKind.Negative;
        }
        catch (Exception ex)
        {
            // Any other failure is passed to the renderer's error handling, and the dialog still
            // closes as negative.
            await DispatchExceptionAsync(ex);
            resultKind = HexeDialogResultKind.Negative;
        }

        await DialogInstance.CloseAsync(resultKind);
    }

    /// <summary>
    /// Updates may arrive from any thread, so the message is applied on the renderer's dispatcher.
    /// Because this is async void, failures are not returned to the caller of NotifyUpdate.
    /// </summary>
    private async void Updater_OnUpdate(string message)
    {
        await InvokeAsync(() =>
        {
            _currentMessage = message;
            StateHasChanged();
        });
    }

    /// <summary>
    /// Releases all resources used by the current instance of the class.
    /// </summary>
    /// <remarks>Call this method when you are finished using the object to stop receiving
    /// updates from the <see cref="Updater"/>.
    /// </remarks>
    public void Dispose()
    {
        GC.SuppressFinalize(this);

        if (Updater is null)
        {
            return;
        }

        Updater.OnUpdate -= Updater_OnUpdate;
    }
}
