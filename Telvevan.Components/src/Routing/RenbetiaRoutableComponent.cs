using Telvevan.Common.Extensions;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Icons;
using Telvevan.Components.Services;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Shared;
using Telvevan.Components.Sidenavs;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Telvevan.Components.Routing
{
    /// <summary>
    /// Base class per un componente navigabile
    /// </summary>
    public abstract class RenbetiaRoutableComponent : RenbetiaStateHandlerComponentBase, IHelpSidenavContentDataProvider
    {
        private const string DEFAULT_TITLE = "...";

        /// <summary>
        /// Cancelled on deactivation and recreated on the next activation, so RouteCancellationToken
        /// follows the current activation of this instance.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Marked for state preservation so a restored component shows the title it had, not the
        /// placeholder.
        /// </summary>
        [PreserveState]
        private string _localizedTitle = DEFAULT_TITLE;

        /// <summary>
        /// Set only by RemoveFromNavigation; it stops deactivation from storing state for a page
        /// that is leaving navigation.
        /// </summary>
        private bool _isRemovedFromNavigation;

        [Inject] protected HexeNavigationService _navigationService { get; set; } = null!;

        [Inject] protected IHexeHotKeysService _hotKeysService { get; set; } = null!;

        [Inject] protected IHexeDialogService _dialogService { get; set; } = null!;

        [Inject] protected IHexeSidenavService _sidenavService { get; set; } = null!;

        [Inject] private HexeOverlapService _overlapService { get; set; } = null!;

        /// <inheritdoc />
        public override string StoreKey => RouteData.Uri.OriginalRelativeUri + "_" + GetType().Name;

        /// <summary>
        /// Dati di navigazione
        /// </summary>
        [Parameter]
        public HexeRouteData RouteData { get; set; } = null!;

        /// <summary>
        /// Il titolo da visualizzare per questo componente di navigazione
        /// </summary>
        public string LocalizedTitle => _localizedTitle;

        /// <summary>
        /// Ritorna il token di cancellazione associato con il ciclo di vita corrente di questo componente navigato
        /// </summary>
        protected CancellationToken RouteCancellationToken => _cancellationTokenSource.Token;

        /// <inheritdoc />
        public override Task SetParametersAsync(ParameterView parameters)
        {
            // RouteData is read here, before the base call, because StoreKey depends on it and the
            // base may use the key while applying parameters.
            foreach (var value in parameters)
            {
                if (value.Name.Equals(nameof(RouteData)))
                {
                    RouteData = (HexeRouteData)value.Value;
                }
            }

            // The base still receives every parameter, RouteData included.
            return base.SetParametersAsync(parameters);
        }

        /// <inheritdoc />
        protected override void OnInitialized()
        {
            // Hot keys are initialized here and disposed in Dispose; subclasses overriding this
            // must call the base.
            _hotKeysService.Initialize();
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            base.Dispose();

            // Finalization is suppressed after the base dispose; the token source and hot keys
            // follow.
            GC.SuppressFinalize(this);

            // rilascio la sorgente del "CancellationToken"
            _cancellationTokenSource.Dispose();

            // chiamo il "dispose" su eventuali risorse interne
            _hotKeysService.Dispose();

            // de-registrazione eventi
            _dialogService.OnDialogAddRequest -= DialogService_OnDialogAddRequest;
            // Unsubscribing is harmless if activation never subscribed, since removing a missing
            // handler does nothing.
            _dialogService.OnDialogRemoveRequest -= DialogService_OnDialogRemoveRequest;
            _sidenavService.OnSidenavAddRequest -= SidenavService_OnSidenavAddRequest;
            _sidenavService.OnSidenavRemoveRequest -= SidenavService_OnSidenavRemoveRequest;
        }

        /// <inheritdoc />
        public HelpSidenavContentData GetHelpSidenavContentData()
        {
            // qui controllo se il componente di navigazione forma un contratto di "help component"
            if (this is IHelpSidenavLegendComponentProvider helpProvider) 
            {
                // Only components that also implement the legend contract add a legend type and
                // parameters; otherwise only hot keys are returned.
                return new HelpSidenavContentData    
                {
                    HotKeys = _hotKeysService.HotKeys,
                    LegendComponentType = helpProvider.GetHelpLegendComponentType(),
                    LegendComponentParameters = helpProvider.GetHelpLegendComponentParameters()
                };
            }

            return new HelpSidenavContentData
            {
                HotKeys = _hotKeysService.HotKeys
            };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InvokeRouteCreate()
        {
            OnRouteCreate();
        }

        /// <summary>
        /// Metodo chiamato alla creazione del componente di navigazione.
        /// Questo costituisce un'alternativa alla "OnInitialized" in quanto in questo momento le route data sono disponibili
        /// </summary>
        protected virtual void OnRouteCreate()
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Task InvokeRouteCreateAsync()
        {
            return OnRouteCreateAsync();
        }

        /// <summary>
        /// Metodo equivalente a <see cref="OnRouteCreate"/> por async
        /// </summary>
        protected virtual Task OnRouteCreateAsync()
        {
            return Task.CompletedTask;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InvokeRouteActivate()
        {
            // a new activation gets a fresh cancellation source if the previous one was cancelled
            if (_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = new CancellationTokenSource();
            }

            // Any earlier subscription is removed before adding, so a component activated twice
            // still receives each event once.
            _dialogService.OnDialogAddRequest -= DialogService_OnDialogAddRequest;
            _dialogService.OnDialogRemoveRequest -= DialogService_OnDialogRemoveRequest;
            _sidenavService.OnSidenavAddRequest -= SidenavService_OnSidenavAddRequest;
            _sidenavService.OnSidenavRemoveRequest -= SidenavService_OnSidenavRemoveRequest;
            _dialogService.OnDialogAddRequest += DialogService_OnDialogAddRequest;
            _dialogService.OnDialogRemoveRequest += DialogService_OnDialogRemoveRequest;
            _sidenavService.OnSidenavAddRequest += SidenavService_OnSidenavAddRequest;
            _sidenavService.OnSidenavRemoveRequest += SidenavService_OnSidenavRemoveRequest;

            // Subscriptions come first so dialogs or side panels opened inside OnRouteActivate
            // already disable hot keys.
            OnRouteActivate();
        }

        /// <summary>
        /// In questo metodo solitamente si istanziano eventi che possono essere propri di questo componente, 
        /// caricare dati inerenti al componente con il route data fornito, ecc...
        /// 
        /// Per le azioni asincrone, utilizzare <see cref="OnRouteActivateAsync"/>
        /// </summary>
        protected virtual void OnRouteActivate()
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Task InvokeRouteActivateAsync()
        {
            return OnRouteActivateAsync();
        }

        /// <summary>
        /// Metodo chiamato quando il componente è attivo in maniera asincrona
        /// </summary>
        protected virtual Task OnRouteActivateAsync()
        {
            return Task.CompletedTask;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InvokeRouteDeactivate()
        {
            // per prima cosa cancello il token di cancellazione perchè idealmente questo dovrebbe essere il primo evento di deattivazione
            _cancellationTokenSource.Cancel();

            // storicizzo lo stato del componente
            if (!_isRemovedFromNavigation)
            {
                // A component removed from navigation must not leave stored state that a later
                // visit to the same key would restore.
                StoreState();
            }

            // Runs after the cancel, so work still tied to RouteCancellationToken is already being
            // stopped when subclasses deinitialize.
            OnRouteDeactivate();
        }

        /// <summary>
        /// In questo metodo solitamente si effettuano le operazioni di de-inizializzazione di questo componente, 
        /// tutte le chiamate "await" e/o "async" non saranno terminate quando saranno effettuate in questo metodo
        /// 
        /// Per la de-inizializzazione asincrona, utilizzare <see cref="OnRouteDeactivateAsync"/>
        /// </summary>
        protected virtual void OnRouteDeactivate()
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Task InvokeRouteDeactivateAsync()
        {
            return OnRouteDeactivateAsync();
        }

        /// <summary>
        /// Questo metodo viene chiamato in maniera asincrona quando il componente viene deattivato
        /// </summary>
        protected virtual Task OnRouteDeactivateAsync()
        {
            return Task.CompletedTask;
        }



        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InvokeAfterRouteTransition()
        {
            OnAfterRouteTransition();
        }

        /// <summary>
        /// Metodo invocato quando la route transition di cambio di stato di questo componente è terminata 
        /// (N.B: metodo invocato dal routing manager)
        /// </summary>
        protected virtual void OnAfterRouteTransition()
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Task InvokeAfterRouteTransitionAsync()
        {
            return OnAfterRouteTransitionAsync();
        }

        /// <summary>
        /// Metodo asincrono "invocato" quando la route transition di cambio di stato di questo componente è terminata 
        /// (N.B: metodo invocato dal routing manager)
        /// </summary>
        protected virtual Task OnAfterRouteTransitionAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Hides the base method to expose it to the routing code in this assembly.
        /// </summary>
        internal new void StateHasChanged()
        {
            base.StateHasChanged();
        }

        /// <summary>
        /// Metodo che consente di specificare il titolo di questo route component una volta che il contenuto è stato caricato
        /// </summary>
        /// <param name="title">Il titolo localizzato</param>
        protected void SetLocalizedTitle(string title)
        {
            _localizedTitle = title;
            // The navigation entry in progress shows the same title as LocalizedTitle.
            _navigationService.UpdateNavigationInProgressTitle(RouteData!.Uri, title);
        }

        /// <summary>
        /// Impone al componente corrente di essere rimosso dalla navigazione
        /// </summary>
        protected virtual void RemoveFromNavigation()
        {
            RemoveFromNavigation(null);
        }

        /// <summary>
        /// Impone al componente corrente di essere rimosso dalla navigazione
        /// </summary>
        protected void RemoveFromNavigation(Dictionary<string, object>? routeParamValues)
        {
            // The flag must be set before navigating away, because deactivation triggered by the
            // removal checks it to skip storing state.
            _isRemovedFromNavigation = true;

            // navigo verso la pagina precedente
            _navigationService.RemoveNavigationInProgress(RouteData.Uri, false, routeParamValues ?? RouteData.ParameterValues);
        }

        private void SidenavService_OnSidenavAddRequest(HexeSidenavInstance sidenavReference)
        {
            // disabilito le hotkey per poter consentire al sidenav di intercettare qualsi hotkey
            _hotKeysService.Disable();
        }

        private void SidenavService_OnSidenavRemoveRequest(HexeSidenavInstance sidenavReference)
        {
            // verifico se ci sono ancora componenti sovrapposti attivi prima di permettere l'attivazione base delle hotkeys
            if (!_overlapService.HasZIndexLease)
            {
                // Hot keys come back only when no overlay still holds a z-index lease, so closing
                // one of two stacked panels keeps them off.
                _hotKeysService.Enable();
            }
        }

        private void DialogService_OnDialogAddRequest(HexeDialogInstance dialogReference)
        {
            // disabilito le hotkey per poter consentire al dialog di intercettare qualsi hotkey
            _hotKeysService.Disable();
        }

        private void DialogService_OnDialogRemoveRequest(HexeDialogInstance dialogReference)
        {
            // verifico se ci sono ancora componenti sovrapposti attivi prima di permettere l'attivazione base delle hotkeys
            if (!_overlapService.HasZIndexLease)
            {
                // Same rule as side panels: a dialog closing over another open overlay leaves hot
                // keys disabled.
                _hotKeysService.Enable();
            }
        }
    }
}
