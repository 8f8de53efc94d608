using Microsoft.Extensions.Localization;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.Http;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Components.Services;

/// <summary>
/// The steps pages share to operate on an entity through the web server.
/// </summary>
public class HexeEntityOperationService
{
    private readonly IHexeDialogService _dialogService;
    private readonly WebServerHttpClient _httpClient;
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    public HexeEntityOperationService(IHexeDialogService dialogService, WebServerHttpClient httpClient, IStringLocalizer<Translations> stringLocalizer)
    {
        _dialogService = dialogService;
        _httpClient = httpClient;
        _stringLocalizer = stringLocalizer;
    }

    /// <inheritdoc cref="DeleteEntityAsync(string, string, string, Func{Task}, CancellationToken)"/>
    public Task DeleteEntityAsync(string entityDescription, string deleteUrl, string confirmMessage, Action onDeleted, CancellationToken cancellationToken)
    {
        return DeleteEntityAsync(entityDescription, deleteUrl, confirmMessage, () =>
        {
            onDeleted();
            return Task.CompletedTask;
        }, cancellationToken);
    }

    /// <summary>
    /// Asks the user to confirm, sends the DELETE request and runs <paramref name="onDeleted"/> once
    /// the server deleted the entity. A failed request shows its error; an entity other entities
    /// still refer to is not deleted, and the dialog lists those references.
    /// </summary>
    public async Task DeleteEntityAsync(string entityDescription, string deleteUrl, string confirmMessage, Func<Task> onDeleted, CancellationToken cancellationToken)
    {
        var confirmResult = await _dialogService.ShowWarningAlertAsync(confirmMessage, _stringLocalizer["Warning"],
            negativeButtonText: _stringLocalizer["Cancel"], positiveButtonText: _stringLocalizer["Delete"]);

        if (confirmResult != HexeDialogResultKind.Positive)
        {
            return;
        }

        var result = await _httpClient.DeleteAsync<DeleteEntityResultViewModel>(deleteUrl, cancellationToken);

        if (result.HasNonSuccessCode)
        {
            await _dialogService.ShowErrorAlertAsync(result.Message!, _stringLocalizer["Warning"]);
            return;
        }

        if (result.Data?.IsEntityDeleted is not true)
        {
            await _dialogService.ShowAsync<DeleteEntityReferncesDialogContent>(new HexeDialogOptions
            {
                Title = _stringLocalizer["Warning"],
                PositiveButton = new HexeDialogOptionsButton { Text = _stringLocalizer["Close"] }
            }, new Dictionary<string, object>
            {
                [nameof(DeleteEntityReferncesDialogContent.EntityDescription)] = entityDescription,
                [nameof(DeleteEntityReferncesDialogContent.EntityReferences)] = result.Data?.EntityReferences ?? []
            });
            return;
        }

        await onDeleted();
    }
}
