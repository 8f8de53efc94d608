using System.Runtime.CompilerServices;
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;

using Telvevan.Components.Annotations;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Forms;
using Telvevan.Components.Helpers;
using Telvevan.Components.Resources;
using Telvevan.Components.Routing;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Toast;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.ViewModels;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;

using System.CodeDom.Compiler;
using System.ComponentModel;

namespace Telvevan.Components.Pages;

/// <summary>
/// Classe base per i componenti Blazor che gestiscono operazioni di modifica/creazione di un'entità con identificatore.
/// Fornisce funzionalità complete per caricare, modificare, creare ed eliminare entità.
/// </summary>
/// <typeparam name="TEntity">Il tipo di entità gestita dal componente. Deve essere una classe con un costruttore senza parametri.</typeparam>
/// <typeparam name="TIdentifier">Il tipo dell'identificatore dell'entità (es. int, string, Guid).</typeparam>
/// <remarks>
/// Questa classe base implementa il pattern MVVM per gestire il ciclo di vita completo di un'entità:
/// - Caricamento iniziale dell'entità (GET)
/// - Modifica dell'entità esistente (POST)
/// - Creazione di una nuova entità (POST)
/// - Eliminazione dell'entità (DELETE)
/// - Gestione dello stato e della validazione
/// - Gestione della copia di entità esistenti
/// - Gestione dei parametri di route e dialog
///
/// La classe gestisce automaticamente:
/// - Validazione dei dati prima delle operazioni
/// - Gestione dello stato di caricamento (RequestInProgress)
/// - Notifiche toast per successo/errore
/// - Gestione dei controlli obsoleti (se l'entità implementa IObsoleteEntity)
/// - Stato condiviso/preservato tramite ITelleVotateHandler
/// - Associazione hotkeys fissi (Save/Delete) quando non aperta in un dialog
/// </remarks>
[OptimizeSetParameters]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public abstract class EditEntityComponentBase<TEntity, TIdentifier>
    : EditEntityComponentBase, IHexeDialogComponent, IHexeDialogResultRequestHandler, IDisposable
    where TEntity : class, new()
{
    protected readonly WebServerHttpClient _httpClient;
    protected readonly HexeEntityOperationService _entityOperationService;
    protected readonly IHexeToastService _toastService;
    protected readonly IHexeDialogService _dialogService;
    protected readonly IHexeHotKeysService _hotKeysService;
    private readonly IStringLocalizer<Translations> _stringLocalizer;
    private readonly IClientApplicationConfiguration _applicationConfiguration;
    /// <summary>
    /// Codice di risultato speciale per la chiusura silenziosa del dialog in seguito a ridimensionamento.
    /// </summary>
    internal const HexeDialogResultKind RENBETIA_DIALOG_RESULT_KIND_RESIZE_CLOSE = (HexeDialogResultKind)(-1);
    /// <summary>
    /// Riferimento allo form RENBETIA contenente l'entità.
    /// </summary>
    protected HexeForm<TEntity> _entityFormRef;
    /// <summary>
    /// Entità gestita dal componente. Contiene sia i dati caricati da server sia quelli in fase di modifica.
    /// </summary>
    /// <remarks>
    /// Viene automaticamente preservato tramite il meccanismo di stato quando il componente perde il focus.
    /// </remarks>
    [PreserveState]
    TEntity _entity;
    /// <summary>
    /// Indica se il componente è in modalità copia di un'entità esistente.
    /// </summary>
    [PreserveState]
    bool _isEntityCopy;
    /// <summary>
    /// Flag che indica se il tipo di entità supporta la gestione della data di obsolescenza.
    /// </summary>
    /// <remarks>
    /// Viene determinato automaticamente controllando se TEntity implementa l'interfaccia IObsoleteEntity.
    /// </remarks>
    readonly bool _isObsoleteDateHandled;
    /// <summary>
    /// Token di cancellazione per le operazioni lunghe. Viene annullato quando il componente perde il focus.
    /// </summary>
    CancellationTokenSource _componentStateCancellationTokenSource;
    private bool _trackParameterChanges;

    #region Parameters

    /// <summary>
    /// Gestore dello stato del componente che permette la preservazione dei dati tra diverse sessioni.
    /// </summary>
    [Parameter]
    public ITelleVotateHandler ParentStateHandler { get; set; }

    /// <summary>
    /// Identificatore dell'entità da caricare/modificare. Setting this to a non-default value triggers loading.
    /// </summary>
    [Parameter]
    public TIdentifier EntityIdentifier { get; set; }

    /// <summary>
    /// Indica se il componente deve gestire l'entità come copia di un'entità esistente.
    /// Quando true, l'entità verrà preparata con nuovo identificatore mantenendo i dati originali.
    /// </summary>
    [Parameter]
    public bool IsEntityCopy { get; set; }

    /// <summary>
    /// Dati della route corrente, inclusi parametri e flag di creazione.
    /// </summary>
    [Parameter]
    public HexeRouteData ManageRouteData { get; set; }

    /// <summary>
    /// Callback eseguita quando è necessario invalidare la lista di gestione (es. dopo salvataggio).
    /// </summary>
    [Parameter]
    public EventCallback OnInvalidateManageList { get; set; }

    /// <summary>
    /// Callback eseguita quando il contenuto corrente viene renderizzato.
    /// </summary>
    [Parameter]
    public EventCallback OnCurrentContentRender { get; set; }

    /// <summary>
    /// Callback eseguita quando viene cliccato il pulsante indietro nella app bar inferiore.
    /// </summary>
    [Parameter]
    public EventCallback OnBottomAppBarBackButtonClicked { get; set; }

    /// <summary>
    /// Callback eseguita quando viene inizializzata una nuova istanza di dialog.
    /// </summary>
    [Parameter]
    public EventCallback<HexeDialogInstance> OnDialogInstanceInitialized { get; set; }

    /// <summary>
    /// Istanza del dialog quando il componente viene visualizzato all'interno di un dialog.
    /// </summary>
    [Parameter]
    public HexeDialogInstance DialogInstance { get; set; }

    /// <summary>
    /// Indica se lo stato del componente è stato salvato e può essere ripristinato.
    /// </summary>
    [Parameter]
    public bool HasStoredState { get; set; }

    /// <summary>
    /// Renderizza il titolo della pagina.
    /// </summary>
    protected abstract RenderFragment RenderPageTitle { get; }

    /// <summary>
    /// Contenuto aggiuntivo da visualizzare nella app bar inferiore.
    /// </summary>
    protected virtual RenderFragment BottomAppBarAdditionalContent { get; set; }

    /// <summary>
    /// Renderizza la app bar inferiore specifica per ogni tipo di componente.
    /// </summary>
    public abstract RenderFragment RenderBottomAppBar { get; }

    /// <summary>
    /// Tracciatore degli stati in corso per la gestione del loading overlay.
    /// </summary>
    public RequestInProgressTracker RequestInProgressTracker { get; }

    /// <summary>
    /// Token di cancellazione per le operazioni del componente. Automaticamente annullato al dispose.
    /// </summary>
    protected CancellationToken ComponentCancellationToken => _componentStateCancellationTokenSource.Token;

    #endregion

    /// <summary>
    /// Entità gestita dal componente.
    /// </summary>
    protected TEntity Entity => _entity;

    public override string StoreKey => GetStoreStateKey(ParentStateHandler);

    #region Abstract Methods

    /// <summary>
    /// Recupera l'identificatore dell'entità corrente.
    /// </summary>
    protected abstract TIdentifier GetEntityIdentifier();

    /// <summary>
    /// Imposta l'identificatore dell'entità corrente.
    /// </summary>
    protected abstract void SetEntityIdentifier(TIdentifier entityIdentifier);

    /// <summary>
    /// Recupera la descrizione dell'entità da visualizzare nel titolo.
    /// </summary>
    protected abstract string GetEntityDescriptionForTitle();

    /// <summary>
    /// Recupera l'url per il caricamento dell'entità.
    /// </summary>
    protected abstract string GetLoadEntityUrl(TIdentifier entityIdentifier);

    /// <summary>
    /// Recupera l'url per il salvataggio dell'entità.
    /// </summary>
    protected abstract string GetEditEntityUrl();

    /// <summary>
    /// Recupera l'url per l'eliminazione dell'entità.
    /// </summary>
    protected abstract string GetDeleteEntityUrl();

    #endregion

    protected EditEntityComponentBase(
        IStringLocalizer<Translations> stringLocalizer,
        WebServerHttpClient httpClient,
        IClientApplicationConfiguration applicationConfiguration,
        HexeEntityOperationService entityOperationService,
        IHexeToastService toastService,
        IHexeDialogService dialogService,
        IHexeHotKeysService hotKeysService)
    {
        _httpClient = httpClient;
        _entityOperationService	= entityOperationService;
        _toastService = toastService;
        _dialogService = dialogService;
        _hotKeysService = hotKeysService;
        _stringLocalizer = stringLocalizer;
        _applicationConfiguration = applicationConfiguration;
        RequestInProgressTracker = new RequestInProgressTracker();
        _entity = new TEntity();
        _isObsoleteDateHandled = typeof(TEntity).IsAssignableTo(typeof(IObsoleteEntity));
        _componentStateCancellationTokenSource = new CancellationTokenSource();
        _trackParameterChanges = true;
    }

    #region Lifecycle Methods
    [ObserveParameterChange()]
    async Task OnParametersChangedAsync(Telvevan.Components.Annotations.RenbetiaParameterChanges parametersChanged)
    {
        if (!IsInitialized)
        {
            await InvokeComponentInitializeAsync();
        }

        bool isEntityToLoad = false;
                
        // Gestisco IsEntityCopy
        if (parametersChanged.Contains(nameof(IsEntityCopy)))
        {
            _isEntityCopy = IsEntityCopy;
            isEntityToLoad = !EqualityComparer<TIdentifier>.Default.Equals(EntityIdentifier, default);
        }

        // Cambio della proprietà EntityIdentifier
        bool isNewEntity = false;
        if (parametersChanged.TryGetOldValue(nameof(EntityIdentifier), out object oldEntityIdentifier))
        {
            // Normal, un nuovo entity indentificato nuovo, come un nuovo inserimento
            if (IsNewEntityIdentifier(EntityIdentifier))
            {
                isNewEntity = true;
            }
            // Se è in modalità copia non valido l'identificativo perché voglio passare all'istruzione successiva
            // che effettua il caricamento dei dati. Infatti da qui l'entità è nuova
            else if (!_isEntityCopy)
            {
                isEntityToLoad = !EqualityComparer<TIdentifier>.Default.Equals(EntityIdentifier, GetEntityIdentifier());
            }
            // Se è in modalità copia devo comunque verificare che l'identificativo precedemente detenuto
            // in _entity non sia nuovo, ma non può essere la stessa entity perché avrei un identificativo nuovo.
            // Pertanto nella pratica ci troviamo di fronte ad un'entità nuova che deve essere caricata
            else if (_isEntityCopy && !IsNewEntityIdentifier(EntityIdentifier) && !IsNewEntityIdentifier((TIdentifier)oldEntityIdentifier))
            {
                isEntityToLoad = true;
            }
        }

        // Se è inizializzato il componente e verifico che ci siano state modifiche
        // sull'identificativo devo reinizializzare il componente.
        if (IsInitialized && (isEntityToLoad || isNewEntity))
        {
            await InvokeComponentInitializeAsync();
        }
                
        if (!HasStoredState)
        {
            if (isEntityToLoad)
            {
                await GetEntityAsync();
                await InvokeContextChangedAsync(false);
                await OnCurrentContentRender.InvokeAsync();
            }
            else if (isNewEntity)
            {
                _entity = new TEntity();
                StateHasChanged();
                await InvokeContextChangedAsync(true);
                await OnCurrentContentRender.InvokeAsync();
            }
        }
    }

    protected sealed override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        _hotKeysService.Initialize();

        if (DialogInstance == null)
        {
            _hotKeysService.Add(_applicationConfiguration.DefaultHotKeys.Save, EditEntityAsync);
            _hotKeysService.Add(_applicationConfiguration.DefaultHotKeys.Delete, DeleteEntityAsync);
        }
        else
        {
            UpdateDialogButtons();
            await OnDialogInstanceInitialized.InvokeAsync(DialogInstance);
        }

        if (EqualityComparer<TIdentifier>.Default.Equals(EntityIdentifier, default))
        {
            await InvokeContextChangedAsync(true);
            await OnCurrentContentRender.InvokeAsync();
        }

        StateHasChanged(); // Devo invocare il refresh per via Task.WhenAll in SetParameterAsync
    }

    public override void Dispose()
    {
        base.Dispose();
        GC.SuppressFinalize(this);
        _componentStateCancellationTokenSource.Cancel();
        _hotKeysService.Dispose();
    }

    #endregion

    #region Protected Methods

    protected void UpdateLocalizedTitle()
    {
        if (EqualityComparer<TIdentifier>.Default.Equals(EntityIdentifier, default))
        {
            return;
        }

        StateHasChanged();
    }

    #endregion

    #region Validation Handling
    /// <summary>
    /// Valida l'entità corrente tramite form RENBETIA e validazione personalizzata.
    /// </summary>
    async Task<bool> ValidateEntityAsync()
    {
        if (_entityFormRef?.Validate() != true)
        {
            return false;
        }

        var result = OnValidateEntity();
        if (result)
        {
            result = await OnValidateEntityAsync();
        }

        return result;
    }
    #endregion

    #region Component Lifecycle Management

    async Task InvokeComponentInitializeAsync()
    {
        _componentStateCancellationTokenSource?.Cancel();
        _componentStateCancellationTokenSource = new CancellationTokenSource();

        OnComponentInitialize();
        await OnComponentInitializeAsync();
    }

    async Task InvokeContextChangedAsync(bool isNewEntity)
    {
        OnContextChanged(isNewEntity);
        await OnContextChangedAsync(isNewEntity);
        if (isNewEntity)
        {
            OnContextChangedNewEntity();
            await OnContextChangedNewEntityAsync();
        }
        else
        {
            OnContextChangedLoadEntity();
            await OnContextChangedLoadEntityAsync();
        }
    }

    #endregion

    #region CRUD Operations Management

    /// <summary>
    /// Recupera la chiave di sotto-tipo per l'operazione di caricamento dell'entità.
    /// </summary>
    protected virtual string GetLoadEntityRequestInProgressSubType(TIdentifier entityIdentifier)
    {
        return entityIdentifier.ToString();
    }

    /// <summary>
    /// Carica l'entità dal server usando il tipo base di risposta.
    /// </summary>
    protected virtual async Task GetEntityAsync() =>
        await GetEntityAsync<GetEntityResultViewModel<TEntity>>();

    /// <summary>
    /// Carica l'entità dal server e prepara il componente per la visualizzazione.
    /// </summary>
    protected async Task GetEntityAsync<TEntityResultViewModel>()
        where TEntityResultViewModel : GetEntityResultViewModel<TEntity>
    {
        var requestIdentifier = EntityIdentifier;
        RequestInProgressTracker.Add(HexePageRequestInProgress.Get, GetLoadEntityRequestInProgressSubType(requestIdentifier));
        StateHasChanged();

        var cancellationToken = ComponentCancellationToken;
        var result = await _httpClient.GetAsync<TEntityResultViewModel>(GetLoadEntityUrl(requestIdentifier), cancellationToken);

        if (!cancellationToken.IsCancellationRequested)
        {
            if (result.HasNonSuccessCode)
            {
                _entity = new TEntity();
                await _dialogService.ShowErrorAlertAsync(result.Message);
            }
            else
            {
                _entity = result.Data.Entity;
                OnEntityLoadResultSuccess(result.Data);

                if (_isEntityCopy)
                {
                    SetEntityIdentifier(default);
                    SetEntityObsoleteDate(null);
                    OnPrepareEntityDataForCopy();
                }

                UpdateDialogButtons();
                OnAfterEntityLoaded();
                await OnAfterEntityLoadedAsync();
            }
        }

        // Invocato comunque indipendentemente dal risultato per
        // come ho strutturato l'algoritmo del loading overlay
        RequestInProgressTracker.Remove(HexePageRequestInProgress.Get, GetLoadEntityRequestInProgressSubType(requestIdentifier));
        StateHasChanged();
    }

    /// <summary>
    /// Verifica se le operazioni di modifica entità sono consentite.
    /// </summary>
    protected virtual bool IsEntityEditAllowed() => true;

    /// <summary>
    /// Esegue il salvataggio dell'entità (creazione o modifica).
    /// </summary>
    protected virtual async Task<bool> EditEntityAsync()
    {
        if (!IsEntityEditAllowed()
            || RequestInProgressTracker.HasValue
            || !await ValidateEntityAsync())
        {
            return false;
        }

        OnBeforeEntityEdit();
        await OnBeforeEntityEditAsync();

        RequestInProgressTracker.Add(HexePageRequestInProgress.Edit);
        StateHasChanged();
        var cancellationToken = ComponentCancellationToken;

        var response = await _httpClient.PostAsync<EditEntityParamsViewModel<TEntity>, EditEntityResultViewModel<TIdentifier>>(GetEditEntityUrl(), new EditEntityParamsViewModel<TEntity>
        {
            Entity = Entity
        }, cancellationToken);

        if (!cancellationToken.IsCancellationRequested)
        {
            if (response.HasNonSuccessCode)
            {
                await _dialogService.ShowErrorAlertAsync(response.Message);
            }
            else
            {
                SetEntityIdentifier(response.Data.EntityId);

                if (Entity is IConcurrencyStampEntity concurrencyStampEntity)
                {
                    concurrencyStampEntity.ConcurrencyStamp = response.Data.ConcurrencyStamp;
                }
            
                _toastService.ShowToast(_stringLocalizer["OperationCompleted"], null, HexeSeverity.Success);

                OnAfterEntityEdited();
                await OnAfterEntityEditedAsync();
                await OnInvalidateManageList.InvokeAsync();
                await OnCurrentContentRender.InvokeAsync();
            }
        }

        RequestInProgressTracker.Remove(HexePageRequestInProgress.Edit);
        StateHasChanged();

        return !response.HasNonSuccessCode;
    }

    /// <summary>
    /// Verifica se l'eliminazione dell'entità è consentita.
    /// </summary>
    protected virtual bool IsEntityDeleteAllowed() => true;

    /// <summary>
    /// Recupera la descrizione dell'entità da visualizzare per il dialog di eliminazione.
    /// </summary>
    protected virtual string GetEntityDescriptionForDeletion() => throw new NotImplementedException();

    /// <summary>
    /// Recupera il messaggio di conferma per l'eliminazione dell'entità.
    /// </summary>
    protected virtual string GetEntityDeletionConfirmMessage() => throw new NotImplementedException();

    /// <summary>
    /// Richiede conferma e poi esegue l'eliminazione dell'entità.
    /// </summary>
    protected async Task<bool> DeleteEntityAsync()
    {
        if (RequestInProgressTracker.HasValue
            || EqualityComparer<TIdentifier>.Default.Equals(GetEntityIdentifier(), default)
            || !IsEntityDeleteAllowed())
        {
            return false;
        }

        RequestInProgressTracker.Add(HexePageRequestInProgress.Delete);
        StateHasChanged();
        var isDeleteCompleted = false;
        var cancellationToken = ComponentCancellationToken;

        await _entityOperationService.DeleteEntityAsync(GetEntityDescriptionForDeletion(),
                                                        GetDeleteEntityUrl(),
                                                        GetEntityDeletionConfirmMessage(),
                                                        async () =>
                                                        {
                                                            _toastService.ShowToast(_stringLocalizer["OperationCompleted"], null, HexeSeverity.Success);
                                                            OnAfterEntityDeleted();
                                                            await OnAfterEntityDeletedAsync();
                                                            await OnInvalidateManageList.InvokeAsync();
                                                            await OnCurrentContentRender.InvokeAsync();
                                                            isDeleteCompleted = true;
                                                        }, cancellationToken);

        RequestInProgressTracker.Remove(HexePageRequestInProgress.Delete);
        StateHasChanged();

        return isDeleteCompleted;
    }

    #endregion
    #region Event Handlers

    /// <summary>
    /// Event handler per il ciclo di vita - chiamato durante l'inizializzazione del componente.
    /// Implementa il pattern Template Method per permettere alla classe derivata 
    /// di eseguire logiche di inizializzazione specifiche.
    /// </summary>
    protected virtual void OnComponentInitialize() { }

    /// <summary>
    /// Event handler asincrono per il ciclo di vita - chiamato durante l'inizializzazione del componente.
    /// Implementa il pattern Template Method per permettere alla classe derivata
    /// di eseguire logiche di inizializzazione asincrone specifiche.
    /// </summary>
    protected virtual Task OnComponentInitializeAsync() => Task.CompletedTask;

    /// <summary>
    /// Event handler sincrono per la validazione dell'entità.
    /// Implementa il pattern Template Method per permettere validazioni personalizzate
    /// specifiche della classe derivata. La classe base esegue la validazione form RENBETIA
    /// prima di invocare questo metodo.
    /// </summary>
    protected virtual bool OnValidateEntity() => true;

    /// <summary>
    /// Event handler asincrono per la validazione dell'entità.
    /// Implementa il pattern Template Method per permettere validazioni asincrone personalizzate
    /// specifiche della classe derivata (es. validazioni remote su database o servizi esterni).
    /// La classe base esegue la validazione form RENBETIA e quella sincrona prima di invocare questo metodo.
    /// </summary>
    protected virtual Task<bool> OnValidateEntityAsync() => Task.FromResult(true);

    /// <summary>
    /// Event handler per l'evento pre-modifica entità.
    /// Implementa il pattern Template Method per permettere azioni
    /// specifiche prima del salvataggio/modifica dell'entità.
    /// </summary>
    protected virtual void OnBeforeEntityEdit() { }

    /// <summary>
    /// Event handler asincrono per l'evento pre-modifica entità.
    /// Implementa il pattern Template Method per permettere azioni asincrone
    /// specifiche prima del salvataggio/modifica dell'entità.
    /// </summary>
    protected virtual Task OnBeforeEntityEditAsync() => Task.CompletedTask;

    /// <summary>
    /// Event handler per l'evento post-modifica entità.
    /// Implementa il pattern Template Method per permettere azioni
    /// specifiche dopo il salvataggio/modifica dell'entità.
    /// </summary>
    protected virtual void OnAfterEntityEdited() { }

    /// <summary>
    /// Event handler asincrono per l'evento post-modifica entità.
    /// Implementa il pattern Template Method per permettere azioni asincrone
    /// specifiche dopo il salvataggio/modifica dell'entità.
    /// </summary>
    protected virtual Task OnAfterEntityEditedAsync() => Task.CompletedTask;

    /// <summary>
    /// Event handler per l'evento post-eliminazione entità.
    /// Implementa il pattern Template Method per permettere azioni
    /// specifiche dopo l'eliminazione dell'entità.
    /// </summary>
    protected virtual void OnAfterEntityDeleted() { }

    /// <summary>
    /// Event handler asincrono per l'evento post-eliminazione entità.
    /// Implementa il pattern Template Method per permettere azioni asincrone
    /// specifiche dopo l'eliminazione dell'entità.
    /// </summary>
    protected virtual Task OnAfterEntityDeletedAsync() => Task.CompletedTask;

    /// <summary>
    /// Event handler per i risultati di caricamento entità riusciti.
    /// Implementa il pattern Template Method per permettere elaborazioni
    /// specifiche sui dati dell'entità sorgente.
    /// </summary>
    protected virtual void OnEntityLoadResultSuccess<TEntityResultViewModel>(TEntityResultViewModel result) where TEntityResultViewModel : GetEntityResultViewModel<TEntity> { }

    /// <summary>
    /// Event handler sincrono per l'evento post-caricamento entità.
    /// Implementa il pattern Template Method per permettere azioni
    /// specifiche dopo il caricamento dell'entità.
    /// </summary>
    protected virtual void OnAfterEntityLoaded() { }

    /// <summary>
    /// Event handler asincrono per l'evento post-caricamento entità.
    /// Implementa il pattern Template Method per permettere azioni asincrone
    /// specifiche dopo il caricamento dell'entità.
    /// </summary>
    protected virtual Task OnAfterEntityLoadedAsync() => Task.CompletedTask;

    /// <summary>
    /// Event handler per la preparazione dei dati dell'entità sorgente in copia.
    /// Implementa il pattern Template Method per permettere elaborazioni specifiche dell'entità
    /// quando in modalità relativa a una copia.
    /// </summary>
    protected virtual void OnPrepareEntityDataForCopy() { }

    /// <summary>
    /// Event handler per l'evento di cambio contesto.
    /// Implementa il pattern Template Method per permettere azioni
    /// specifiche quando il contesto del componente cambia.
    /// </summary>
    protected virtual void OnContextChanged(bool isNewEntity) { }

    /// <summary>
    /// Event handler asincrono per l'evento di cambio contesto.
    /// Implementa il pattern Template Method per permettere azioni asincrone
    /// specifiche quando il contesto del componente cambia.
    /// </summary>
    protected virtual Task OnContextChangedAsync(bool isNewEntity) => Task.CompletedTask;

    /// <summary>
    /// Event handler per l'evento di cambio contesto per nuova entità.
    /// Implementa il pattern Template Method per permettere azioni
    /// specifiche quando il contesto viene cambiato per una nuova entità.
    /// </summary>
    protected virtual void OnContextChangedNewEntity() { }

    /// <summary>
    /// Event handler asincrono per l'evento di cambio contesto per nuova entità.
    /// Implementa il pattern Template Method per permettere azioni asincrone
    /// specifiche quando il contesto viene cambiato per una nuova entità.
    /// </summary>
    protected virtual Task OnContextChangedNewEntityAsync() => Task.CompletedTask;

    /// <summary>
    /// Event handler per l'evento di cambio contesto per caricamento entità.
    /// Implementa il pattern Template Method per permettere azioni
    /// specifiche quando il contesto viene cambiato in seguito al caricamento di un'entità.
    /// </summary>
    protected virtual void OnContextChangedLoadEntity() { }

    /// <summary>
    /// Event handler asincrono per l'evento di cambio contesto per caricamento entità.
    /// Implementa il pattern Template Method per permettere azioni asincrone
    /// specifiche quando il contesto viene cambiato in seguito al caricamento di un'entità.
    /// </summary>
    protected virtual Task OnContextChangedLoadEntityAsync() => Task.CompletedTask;

    /// <summary>
    /// Event handler per l'evento pre-deselezione entità.
    /// Implementa il pattern Template Method per permettere azioni
    /// specifiche prima della deselezione dell'entità.
    /// </summary>
    protected virtual void OnBeforeEntityDeselected() { }


    #endregion

    #region Obsolete Date Handling

    /// <summary>
    /// Verifica se il controllo data obsoleta deve essere disabilitato.
    /// </summary>
    protected virtual bool IsEntityObsoleteDateDisabled() => false;
    /// <summary>
    /// Recupera la data obsoleta dell'entità corrente.
    /// </summary>
    /// <remarks>
    /// Per poter usare questo metodo è necessario che l'enitità implementi IObsoleteEntity.
    /// </remarks>
    protected DateOnly? GetEntityObsoleteDate()
    {
        if (!_isObsoleteDateHandled || Entity is not IObsoleteEntity entity)
        {
            return default;
        }

        return entity.ObsoleteDate;
    }

    /// <summary>
    /// Imposta la data obsoleta per l'entità corrente.
    /// </summary>
    /// <remarks>
    /// Per poter usare questo metodo è necessario che l'enitità implementi IObsoleteEntity.
    /// </remarks>
    protected void SetEntityObsoleteDate(DateOnly? obsoleteDate)
    {
        if (!_isObsoleteDateHandled || Entity is not IObsoleteEntity entity)
        {
            return;
        }

        entity.ObsoleteDate = obsoleteDate;
    }

    #endregion

    #region IHexeDialogResultRequestHandler Implementation

    /// <summary>
    /// Gestisce le richieste di risultato del dialog per le operazioni sull'entità.
    /// </summary>
    public async Task<bool> OnDialogResultRequestedAsync(HexeDialogResultKind requestedResult)
    {
        if (requestedResult == HexeDialogResultKind.Neutral
            || requestedResult == RENBETIA_DIALOG_RESULT_KIND_RESIZE_CLOSE)
        {
            return true;
        }
        else if (requestedResult == HexeDialogResultKind.Negative)
        {
            return await DeleteEntityAsync();
        }
        else
        {
            return await EditEntityAsync();
        }
    }

    #endregion

    #region IHexeDialogComponent Implementation

    /// <summary>
    /// Aggiorna i pulsanti del dialog in base allo stato dell'entità.
    /// </summary>
    protected void UpdateDialogButtons()
    {
        if (DialogInstance == null)
        {
            return;
        }

        // Mostra/nasconde pulsante positivo
        if (!IsEntityEditAllowed())
        {
            DialogInstance.SetPositiveButtonHidden(true);
            DialogInstance.SetNeutralButtonText(_stringLocalizer["Close"]);
        }
        else
        {
            DialogInstance.SetPositiveButtonHidden(false);
            DialogInstance.SetNeutralButtonText(_stringLocalizer["Cancel"]);
        }

        // Mostra/nasconde pulsante negativo
        DialogInstance.SetNegativeButtonHidden(!IsEntityDeleteAllowed());
    }

    /// <summary>
    /// Notifica la deselezione dell'entità corrente.
    /// Questo metodo viene chiamato dal sistema e dà la possibilità
    /// alla derivata di modificare qualcosa prima che vada nello stato
    /// di deselezione dell'entità.
    /// </summary>
    public void NotifyBeforeEntityDeselected()
    {
        OnBeforeEntityDeselected();
    }

    /// <summary>
    /// Notifica alla pagina della disattivazione richiedendo il salvataggio dello stato
    /// prima della disattivazione.
    /// </summary>
    public void NotifyComponentDeactivate()
    {
        _componentStateCancellationTokenSource.Cancel();
        StoreState();
    }
        
    #endregion
    #region IComponent Implementation

    /// <summary>
    /// Indica se il componente è stato inizializzato.
    /// </summary>
    protected bool IsInitialized { get; private set; }

    /// <summary>
    /// Imposta parametri e traccia i cambiamenti per gestire invocazioni appropriate di OnParametersChangedAsync.
    /// </summary>
    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task> invokeObserveParameterChangeMethodsTasks = null;
        if (_trackParameterChanges == true)
        {
            Dictionary<int, Dictionary<string, object>> changes = null;
            SetParametersAndTrackChanges(parameters, ref changes);
            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);

        // Ultimata la prima chiamata con la traccia dei cambiamenti,
        // reimpostiamo la variabile per gestire le chiamate successive.
        _trackParameterChanges = true;

        // Completiamo l'inizializzazione
        IsInitialized = true;

        if (invokeObserveParameterChangeMethodsTasks != null)
        {
            var result = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
            if (result.Status != TaskStatus.RanToCompletion
                    && result.Status != TaskStatus.Canceled)
            {
                await result;
                StateHasChanged();
            }
        }
    }

    /// <summary>
    /// Imposta parametri e traccia i cambiamenti per le proprietà decorate con 
    /// ObserveParameterChangeAttribute.
    /// </summary>
    /// <remarks>
    /// Questo metodo auto-generato:
    /// - Aggiorna solo i parametri il cui valore è cambiato
    /// - Registra i valori precedenti dei parametri cambiati
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)] // Auto-generated don't use this method
    protected virtual void SetParametersAndTrackChanges(
        ParameterView parameters, 
        ref Dictionary<int, Dictionary<string, object>> changes, 
        int? previousIndex = null)
    {
        var index = (previousIndex ?? -1) + 1;
        _trackParameterChanges = false;
        Dictionary<string, object> tracker = null;
        foreach (var parameter in parameters)
        {
            switch (parameter.Name)
            {
                case nameof(ParentStateHandler):
                {
                    var newparam_ = (Telvevan.Components.Services.ComponentState.ITelleVotateHandler)parameter.Value;
                    if ((this.ParentStateHandler == null && parameter.Value == null) || 
                        (this.ParentStateHandler != null && this.ParentStateHandler.Equals((Telvevan.Components.Services.ComponentState.ITelleVotateHandler)parameter.Value)))
                    {
                        break;
                    }
                    var currentValue_ = this.ParentStateHandler;
                    this.ParentStateHandler = newparam_;
                    (tracker ?? (tracker = new Dictionary<string, object>()))[nameof(this.ParentStateHandler)] = currentValue_;
                    break;
                }
                case nameof(EntityIdentifier):
                {
                    var newparam_ = (TIdentifier)parameter.Value;
                    if ((this.EntityIdentifier == null && parameter.Value == null) || 
                        (this.EntityIdentifier != null && this.EntityIdentifier.Equals((TIdentifier)parameter.Value)))
                    {
                        break;
                    }
                    var currentValue_ = this.EntityIdentifier;
                    this.EntityIdentifier = newparam_;
                    (tracker ?? (tracker = new Dictionary<string, object>()))[nameof(this.EntityIdentifier)] = currentValue_;
                    break;
                }
                case nameof(IsEntityCopy):
                {
                    var newparam_ = (bool)parameter.Value;
                    if (this.IsEntityCopy.Equals((bool)parameter.Value))
                    {
                        break;
                    }
                    var currentValue_ = this.IsEntityCopy;
                    this.IsEntityCopy = newparam_;
                    (tracker ?? (tracker = new Dictionary<string, object>()))[nameof(this.IsEntityCopy)] = currentValue_;
                    break;
                }
                case nameof(ManageRouteData):
                {
                    var newparam_ = (Telvevan.Components.Routing.HexeRouteData)parameter.Value;
                    if ((this.ManageRouteData == null && parameter.Value == null) || 
                        (this.ManageRouteData != null && this.ManageRouteData.Equals((Telvevan.Components.Routing.HexeRouteData)parameter.Value)))
                    {
                        break;
                    }
                    var currentValue_ = this.ManageRouteData;
                    this.ManageRouteData = newparam_;
                    (tracker ?? (tracker = new Dictionary<string, object>()))[nameof(this.ManageRouteData)] = currentValue_;
                    break;
                }
                case nameof(OnInvalidateManageList):
                {
                    var newparam_ = (Microsoft.AspNetCore.Components.EventCallback)parameter.Value;
                    if (this.OnInvalidateManageList.Equals((Microsoft.AspNetCore.Components.EventCallback)parameter.Value))
                    {
                        break;
                    }
                    var currentValue_ = this.OnInvalidateManageList;
                    this.OnInvalidateManageList = newparam_;
                    (tracker ?? (tracker = new Dictionary<string, object>()))[nameof(this.OnInvalidateManageList)] = currentValue_;
                    break;
                }
                case nameof(OnCurrentContentRender):
                {
                    var newparam_ = (Microsoft.AspNetCore.Components.EventCallback)parameter.Value;
                    if (this.OnCurrentContentRender.Equals((Microsoft.AspNetCore.Components.EventCallback)parameter.Value))
                    {
                        break;
                    }
                    var currentValue_ = this.OnCurrentContentRender;
                    this.OnCurrentContentRender = newparam_;
                    (tracker ?? (tracker = new Dictionary<string, object>()))[nameof(this.OnCurrentContentRender)] = currentValue_;
                    break;
                }
                case nameof(OnBottomAppBarBackButtonClicked):
                {
                    var newparam_ = (Microsoft.AspNetCore.Components.EventCallback)parameter.Value;
                    if (this.OnBottomAppBarBackButtonClicked.Equals((Microsoft.AspNetCore.Components.EventCallback)parameter.Value))
                    {
                        break;
                    }
                    var currentValue_ = this.OnBottomAppBarBackButtonClicked;
                    this.OnBottomAppBarBackButtonClicked = newparam_;
                    (tracker ?? (tracker = new Dictionary<string, object>()))[nameof(this.OnBottomAppBarBackButtonClicked)] = currentValue_;
                    break;
                }
                case nameof(OnDialogInstanceInitialized):
                {
                    var newparam_ = (Microsoft.AspNetCore.Components.EventCallback<Telvevan.Components.Dialogs.HexeDialogInstance>)parameter.Value;
                    if (this.OnDialogInstanceInitialized.Equals((Microsoft.AspNetCore.Components.EventCallback<Telvevan.Components.Dialogs.HexeDialogInstance>)parameter.Value))
                    {
                        break;
                    }
                    var currentValue_ = this.OnDialogInstanceInitialized;
                    this.OnDialogInstanceInitialized = newparam_;
                    (tracker ?? (tracker = new Dictionary<string, object>()))[nameof(this.OnDialogInstanceInitialized)] = currentValue_;
                    break;
                }
                case nameof(DialogInstance):
                {
                    var newparam_ = (Telvevan.Components.Dialogs.HexeDialogInstance)parameter.Value;
                    if ((this.DialogInstance == null && parameter.Value == null) || 
                        (this.DialogInstance != null && this.DialogInstance.Equals((Telvevan.Components.Dialogs.HexeDialogInstance)parameter.Value)))
                    {
                        break;
                    }
                    var currentValue_ = this.DialogInstance;
                    this.DialogInstance = newparam_;
                    (tracker ?? (tracker = new Dictionary<string, object>()))[nameof(this.DialogInstance)] = currentValue_;
                    break;
                }
                case nameof(HasStoredState):
                {
                    var newparam_ = (bool)parameter.Value;
                    if (!this.HasStoredState.Equals((bool)parameter.Value))
                    {
                        var currentValue_ = this.HasStoredState;
                        this.HasStoredState = newparam_;
                        (tracker ?? (tracker = new Dictionary<string, object>()))[nameof(this.HasStoredState)] = currentValue_;
                    }
                    break;
                }
            }
        }
        if (tracker is not null)
        {
            (changes ??= new())[index] = tracker;
        }
    }

    /// <summary>
    /// Invoca i metodi di osservazione delle modifiche dei parametri.
    /// </summary>
    /// <remarks>
    /// Questo metodo auto-generato:
    /// - Provvede l'invocazione dei OnParametersChangedAsync delle derivate
    /// - Raccoglie i task dei metodi di osservazione invocati
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)] // Auto-generated don't use this method
    protected virtual void InvokeObserveParameterChangeMethods(
        Dictionary<int, Dictionary<string, object>> changes, 
        ref List<Task> invokeMethodTasks,
        int? previousIndex = null)
    {
        var index = (previousIndex ?? -1) + 1;
        Dictionary<string, object> tracker = null;
        changes?.TryGetValue(index, out tracker);
        (invokeMethodTasks ??= new()).Add(OnParametersChangedAsync(new Telvevan.Components.Annotations.RenbetiaParameterChanges(tracker)));
    }

    /// <summary>
    /// Verifica se l'identificatore fornito rappresenta un'entità nuova.
    /// Controlla sia se il valore è il default per il tipo, sia se è una stringa "0".
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static bool IsNewEntityIdentifier(TIdentifier identifier)
    {
        return EqualityComparer<TIdentifier>.Default.Equals(identifier, default)
            || identifier is string stringIdentifier && stringIdentifier == "0";
    }
    #endregion
}
