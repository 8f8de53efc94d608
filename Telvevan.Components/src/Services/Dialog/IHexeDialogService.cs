using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Telvevan.Components.Dialogs;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Services.Dialog;

/// <summary>
/// Represents a dialog event request to add a new dialog
/// </summary>
/// <remarks>
/// This is made internal to avoid exposing the dialog reference to the outside world
/// </remarks>
internal delegate void DialogAddRequestEventDelegate(HexeDialogInstance dialogReference);

/// <summary>
/// Represents a dialog event request to remove a dialog
/// </summary>
/// <remarks>
/// This is made internal to avoid exposing the dialog reference to the outside world
/// </remarks>
internal delegate void DialogRemoveRequestEventDelegate(HexeDialogInstance dialogReference);

/// <summary>
/// Represents a dialog container render request
/// </summary>
/// <remarks>
/// This is made internal to avoid exposing the dialog container reference to the outside world
/// </remarks>
internal delegate void DialogRenderRequestedEventDelegate();

/// <summary>
/// Service responsible for requesting and managing dialogs
/// </summary>
public interface IHexeDialogService
{
    #region --- START Delegates ---
    /// <summary>
    /// Raised so the dialog container can add the instance to the set it renders.
    /// </summary>
    internal event DialogAddRequestEventDelegate? OnDialogAddRequest;

    /// <summary>
    /// Raised so the dialog container can drop the instance from the set it renders.
    /// </summary>
    internal event DialogRemoveRequestEventDelegate? OnDialogRemoveRequest;

    /// <summary>
    /// Raised when the container should re-render without adding or removing a dialog.
    /// </summary>
    internal event DialogRenderRequestedEventDelegate? OnRenderRequest;
    #endregion --- END Delegates ---

    /// <summary>
    /// Asks the dialog container to re-render by raising OnRenderRequest.
    /// </summary>
    internal void RequestRender();

    /// <summary>
    /// Creates a new dialog and renders it into <see cref="HexeDialogContainer"/> component
    /// </summary>
    /// <typeparam name="TDialogContentComponent"></typeparam>
    /// <param name="options">Dialog options</param>
    /// <param name="parameters">Optional parameters to be passed to the dialog content component</param>
    /// <returns>A task that will complete with the dialog result</returns>
    Task<HexeDialogResultKind> ShowAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TDialogContentComponent>(HexeDialogOptions options, Dictionary<string, object>? parameters = null)
        where TDialogContentComponent : ComponentBase, IHexeDialogComponent;

    /// <summary>
    /// Creates a new dialog and renders it into <see cref="HexeDialogContainer"/> component
    /// </summary>
    /// <typeparam name="TDialogContentComponent"></typeparam>
    /// <typeparam name="TResult"></typeparam>
    /// <param name="options">Dialog options</param>
    /// <param name="parameters">Optional parameters to be passed to the dialog content component</param>
    /// <returns>A task that will complete with the dialog content result</returns>
    /// <remarks>
    /// The dialog content component must implement <see cref="IHexeDialogComponents{TComponent, TResult}"/>
    /// </remarks>
    Task<HexeDialogResult<TResult>> ShowAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TDialogContentComponent, TResult>(HexeDialogOptions options, Dictionary<string, object>? parameters = null)
        where TDialogContentComponent : ComponentBase, IHexeDialogComponent;

    /// <summary>
    /// Shows an alert with the given message and options, and completes with the chosen result
    /// kind.
    /// </summary>
    Task<HexeDialogResultKind> ShowAlertAsync(string message, HexeDialogOptions options, Dictionary<string, object>? parameters = null);

    /// <summary>
    /// Shows an error alert; width is a CSS length string and defaults to 600px.
    /// </summary>
    Task<HexeDialogResultKind> ShowErrorAlertAsync(string message, string? title = null, string? positiveButtonText = null, bool useIcon = false, string width = "600px");

    /// <summary>
    /// Shows a warning alert that can offer negative, positive and neutral buttons.
    /// </summary>
    Task<HexeDialogResultKind> ShowWarningAlertAsync(string message, string? title = null, string? negativeButtonText = null, string? positiveButtonText = null, string? neutralButtonText = null, bool useIcon = false, string width = "600px");

    /// <summary>
    /// Shows a success alert with optional negative and positive button texts.
    /// </summary>
    Task<HexeDialogResultKind> ShowSuccessAlertAsync(string message, string? title = null, string? negativeButtonText = null, string? positiveButtonText = null, bool useIcon = false, string width = "600px");

    /// <summary>
    /// Shows an info alert with optional negative and positive button texts.
    /// </summary>
    Task<HexeDialogResultKind> ShowInfoAlertAsync(string message, string? title = null, string? negativeButtonText = null, string? positiveButtonText = null, bool useIcon = false, string width = "600px");

    /// <summary>
    /// Shows a dialog while taskToWait runs; the updater can change its progress and content can
    /// replace the default body.
    /// </summary>
    Task<HexeDialogResultKind> ShowProgressDialogAsync(Task<bool> taskToWait, string? title = null, string? message = null, HexeProgressDialogUpdater? updater = null, RenderFragment? content = null);

    /// <summary>
    /// Manually close a dialog
    /// </summary>
    /// <remarks>
    /// Please note that <see cref="ShowAlertAsync"/> will be completed with <see cref="HexeDialogResultKind.Positive"/> in this case!
    /// </remarks>
    /// <param name="dialogInstance"></param>
    /// <param name="skipAnimation"></param>
    /// <returns>A task that completes once the dialog has been closed</returns>
    Task CloseAsync(HexeDialogInstance dialogInstance, bool skipAnimation = false);
}
