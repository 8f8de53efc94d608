/*
 * Drives a routed edit page for one entity. On init it reads the entity key from the route, or
 * from a "copy" query value to clone an existing record. On each activation it registers back,
 * save and delete hot keys, and it loads the entity when the wanted key differs from the held
 * entity's key. Save validates the form and the subclass rule, posts the entity, writes the
 * returned key and concurrency stamp back, and by default leaves the page. Delete goes through the
 * operation service and leaves the page from its callback. Each request is recorded in
 * RequestInProgressTracker so that save and delete return early while another one is pending, and
 * subclasses supply URLs, texts and hooks.
 */
using Telvevan.Common.Models;
using Telvevan.Components.Forms;
using Telvevan.Components.Helpers;
using Telvevan.Components.Resources;
using Telvevan.Components.Routing;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Services.Toast;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.ViewModels;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

namespace Telvevan.Components.Pages;

public abstract class EditEntityPageBase<
    TEntity,
    TIdentifier> : RenbetiaRoutableComponent
    where TEntity : class, new()
    where TIdentifier : struct
{
    /// <summary>
    /// Records the kinds of request currently running; save and delete check its HasValue and
    /// return early while another request is recorded.
    /// </summary>
    protected RequestInProgressTracker RequestInProgressTracker { get; }

    /// <summary>
    /// Starts as a new instance so GetEntityIdentifier can be called before any load; its key is
    /// then default, which the title treats as a new, unsaved entity.
    /// </summary>
    [PreserveState]
    protected TEntity _entity;
    /// <summary>
    /// The key the page should show: taken from the route or the copy query value, reset to default
    /// after a copied entity loads, and replaced by the server's key after a save.
    /// </summary>
    [PreserveState]
    protected TIdentifier _entityIdentifier;
    /// <summary>
    /// True only when the key came from the "copy" query value; after the load it triggers the copy
    /// handling in GetEntityAsync.
    /// </summary>
    bool _isEntityCopy;
    /// <summary>
    /// Assigned through the markup's form reference; while it is still null, ValidateEntity returns
    /// false and save does nothing.
    /// </summary>
    protected HexeForm<TEntity> _entityFormRef = null!;
    protected readonly WebServerHttpClient _httpClient;
    protected readonly IHexeToastService _toastService;
    protected readonly HexeEntityOperationService _entityOperationService;
    private readonly IClientApplicationConfiguration _applicationConfiguration;
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    protected abstract string EntityIdRouteParameterName { get; }
    protected abstract TIdentifier GetEntityIdentifier(
        TEntity entity);
    protected abstract string GetEntityDescriptionForTitle();
    protected abstract string GetEntityDescriptionForDeletion();

    protected abstract string GetEntityDeletionConfirmMessage();
    protected abstract string GetLoadEntityApiUrl();
    protected abstract string GetEditEntityApiUrl();
    protected abstract string GetDeleteEntityApiUrl();

    protected EditEntityPageBase(
        WebServerHttpClient httpClient,
        IStringLocalizer<Translations> stringLocalizer,
        IHexeToastService toastService,
        HexeEntityOperationService entityOperationService,
        IClientApplicationConfiguration applicationConfiguration)
    {
        RequestInProgressTracker = new();
        _entity = new();
        _httpClient = httpClient;
        _toastService = toastService;
        _entityOperationService = entityOperationService;
        _applicationConfiguration = applicationConfiguration;
        _stringLocalizer = stringLocalizer;
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Copy mode
        if (!RouteData.TryGetParamValue(
                EntityIdRouteParameterName,
                out _entityIdentifier!))
        {
            // Reached only when the route has no key: a "copy" query value names the record to
            // load as a template, and _isEntityCopy records whether one was found.
            _isEntityCopy = RouteData.TryGetQueryStringParamValue(
                "copy",
                out _entityIdentifier);
        }
    }

    protected async override Task OnRouteActivateAsync()
    {
        _hotKeysService.Add(
            _applicationConfiguration.DefaultHotKeys.Back,
            RemoveFromNavigation);

        _hotKeysService.Add(
            _applicationConfiguration.DefaultHotKeys.Save,
            EditEntityAsync);

        _hotKeysService.Add(
            _applicationConfiguration.DefaultHotKeys.Delete,
            DeleteEntityAsync);

        // Loads only when the held entity's key differs from the wanted one. Example: route key 5
        // with a fresh entity (key 0) triggers a load, while a new page compares default with
        // default and skips the request.
        if (!EqualityComparer<TIdentifier>.Default.Equals(
                _entityIdentifier,
                GetEntityIdentifier(_entity)))
        {
            await GetEntityAsync();
        }
        UpdateLocalizedTitle();
    }

    protected void UpdateLocalizedTitle()
    {
        string title;
        // A default key on the entity itself means unsaved, so the title reads the localized
        // "New..."; in copy mode this depends on PrepareEntityDataForCopy clearing that key.
        if (EqualityComparer<TIdentifier>.Default.Equals(
                GetEntityIdentifier(_entity),
                default))
        {
            title = $"{_stringLocalizer["New"]}...";
        }
        else
        {
            title = GetEntityDescriptionForTitle();
        }
        SetLocalizedTitle(title);
    }

    protected virtual async Task GetEntityAsync()
    {
        // Marking the request and re-rendering before the await lets the page show its busy state
        // while the load runs.
        RequestInProgressTracker.Add(HexePageRequestInProgress.Get);
        StateHasChanged();

        var response = await _httpClient.GetAsync<GetEntityResultViewModel<TEntity>>(
            GetLoadEntityApiUrl(),
            RouteCancellationToken);

        // If the route was cancelled meanwhile the response is ignored, but the tracker entry
        // below is still removed.
        if (!RouteCancellationToken.IsCancellationRequested)
        {
            if (response.HasNonSuccessCode)
            {
                await _dialogService.ShowErrorAlertAsync(response.Message);
            }
            else
            {
                _entity = response.Data.Entity;

                if (_isEntityCopy)
                {
                    // Clearing the wanted key marks the page as holding a new record; clearing the
                    // copied data's own key is left to PrepareEntityDataForCopy.
                    _entityIdentifier = default;
                    PrepareEntityDataForCopy();
                }

                OnAfterEntityLoaded();
            }
        }

        RequestInProgressTracker.Remove(HexePageRequestInProgress.Get);
        StateHasChanged();
    }

    protected virtual async Task EditEntityAsync()
    {
        // A save is ignored while any request is recorded or validation fails; note that
        // OnBeforeEntityEditAsync runs before the Edit entry is added.
        if (RequestInProgressTracker.HasValue
            || !ValidateEntity())
        {
            return;
        }

        await OnBeforeEntityEditAsync();

        RequestInProgressTracker.Add(
            HexePageRequestInProgress.Edit);
        StateHasChanged();

        var response =
            await ExecuteEditEntityRequestAsync();

        if (!RouteCancellationToken.IsCancellationRequested)
        {
            if (response.HasNonSuccessCode)
            {
                await _dialogService.ShowErrorAlertAsync(response.Message);
            }
            else
            {
                // When the entity carries the same key, a later activation finds the two keys
                // equal and skips reloading.
                _entityIdentifier = response.Data.EntityId;

                if (_entity is IIdentificable<TIdentifier> identificableEntity)
                {
                    // The key is written back so the next save from this page updates the record
                    // instead of creating another.
                    identificableEntity.Id = response.Data.EntityId;
                }

                if (_entity is IConcurrencyStampEntity concurrencyStampEntity)
                {
                    // Keeps the stamp the server returned with this save on the entity, so its
                    // next post carries the latest value.
                    concurrencyStampEntity.ConcurrencyStamp = response.Data.ConcurrencyStamp;
                }

                _toastService.ShowToast(
                    _stringLocalizer["OperationCompleted"],
                    severity: HexeSeverity.Success);

                OnAfterEntityEdited();
            }
        }

        // Removed on every path, including error and cancellation, so later saves are not blocked.
        RequestInProgressTracker.Remove(HexePageRequestInProgress.Edit);
        StateHasChanged();
    }

    protected async Task DeleteEntityAsync()
    {
        if (RequestInProgressTracker.HasValue
            || _entity is null)
        {
            return;
        }

        // The callback below shows the toast, runs OnAfterEntityDeleted and leaves the page; when
        // it is invoked is up to the operation service.
        RequestInProgressTracker.Add(HexePageRequestInProgress.Delete);
        StateHasChanged();

        await _entityOperationService.DeleteEntityAsync(
            GetEntityDescriptionForDeletion(),
            GetDeleteEntityApiUrl(),
            GetEntityDeletionConfirmMessage(),
            () =>
            {
                _toastService.ShowToast(
                    _stringLocalizer["OperationCompleted"],
                    severity: HexeSeverity.Success);
                OnAfterEntityDeleted();
                RemoveFromNavigation();
            },
            RouteCancellationToken!);

        // Removed once the service call returns, whether or not the callback ran.
        RequestInProgressTracker.Remove(HexePageRequestInProgress.Delete);
        StateHasChanged();
    }

    protected virtual void OnAfterEntityLoaded()
    {
    }

    protected virtual void PrepareEntityDataForCopy()
    {
    }

    protected virtual bool OnValidateEntity() => true;

    protected virtual Task OnBeforeEntityEditAsync() => Task.CompletedTask;

    /// <summary>
    /// Default save request: posts the held entity wrapped in EditEntityParamsViewModel. An
    /// override can send a different payload while EditEntityAsync keeps handling the result.
    /// </summary>
    protected virtual Task<Result<EditEntityResultViewModel<TIdentifier>>> ExecuteEditEntityRequestAsync() =>
        _httpClient.PostAsync<
            EditEntityParamsViewModel<TEntity>,
            EditEntityResultViewModel<TIdentifier>>
            (GetEditEntityApiUrl(),
            new EditEntityParamsViewModel<TEntity>()
            {
                Entity = _entity!,
            },
            RouteCancellationToken);

    /// <summary>
    /// By default a successful save leaves the page; override this to stay on it.
    /// </summary>
    protected virtual void OnAfterEntityEdited()
    {
        RemoveFromNavigation();
    }

    protected virtual void OnAfterEntityDeleted()
    {
    }

    private bool ValidateEntity()
    {
        // A missing form counts as invalid, and the subclass rule runs only when the form
        // validates.
        if (!(_entityFormRef?.Validate() ?? false))
        {
            return false;
        }
        return OnValidateEntity();
    }
}
