/*
 * Routes navigation URIs to components in a Blazor app, rendering each matched component inside an
 * animated wrapper div and cross-fading from the outgoing content to the incoming content.
 * Navigations run one at a time: NavigateAsync cancels the running navigation's token, waits on
 * the previous navigation's task chain, and then calls RenderContentsAsync. RenderContentsAsync
 * deactivates the old component, appends a new RenderContent, renders it through the RenderHandle
 * from Attach, records the navigation, runs the route lifecycle events and waits for the
 * transition. Render replays _renderContents in order. Hand-written parameter change tracking
 * calls OnParametersChangedAsync, which starts the first navigation; configuration change events
 * retry it until it has happened.
 */
#pragma warning disable CS1591

#nullable enable

using Telvevan.Components.Annotations;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;

namespace Telvevan.Components.Routing
{
    /// <summary>
    /// Implements IComponent itself, so parameter assignment, rendering through the RenderHandle
    /// and after-render handling are all done by hand in this class.
    /// </summary>
    [OptimizeSetParameters(SkipCallBaseImpl = true)]
    public class HexeRouter : Microsoft.AspNetCore.Components.IComponent, IHandleAfterRender, IDisposable
    {
        /// <summary>
        /// One rendered slot. While a transition runs, the list holds the outgoing content at index
        /// 0 and the incoming content at index 1.
        /// </summary>
        private class RenderContent
        {
            /// <summary>
            /// Serves as the render-tree sequence of the slot in Render and in the wrapper id. Each
            /// new slot takes a fresh, increasing number.
            /// </summary>
            public required int Sequence { get; init; }
            public RenderFragment? RenderFragment { get; set; }
            /// <summary>
            /// Null for NotFound content. Such a slot then gives no previous component type, so the
            /// next navigation gets no animate effect.
            /// </summary>
            public HexeRouteDefinition? RouteDefinition { get; init; }
            /// <summary>
            /// Settable because the exit class is assigned when a later navigation starts and
            /// cleared once the transition ends.
            /// </summary>
            public string? TransitionEffectClass { get; set; }
        }

        /// <summary>
        /// The instance captured by the last render. It is deactivated when the next navigation
        /// starts and is exposed as CurrentComponent.
        /// </summary>
        private RenbetiaRoutableComponent? _previousComponentInstance;
        private RenderHandle _renderHandle;
        /// <summary>
        /// Capacity 2 fits the outgoing and incoming contents during a transition.
        /// </summary>
        private readonly List<RenderContent> _renderContents;
        /// <summary>
        /// Starts at 1, so the first pre-increment yields 2. Sequence 0 stays reserved for the
        /// Navigating fragment in Render.
        /// </summary>
        private int _currentComponentSequence;
        private bool _navigationInterceptionEnabled;
        private bool _isFirstNavigateAlreadyCalled;
        private bool _isNavigationInProgress;
        /// <summary>
        /// The tail of the navigation chain. Each NavigateAsync awaits it before doing its work,
        /// and it starts completed so the first navigation proceeds at once.
        /// </summary>
        private Task _previousNavigationTask;
        private CancellationTokenSource? _navigationCancellationTokenSource;
        private Task? _transitionTask;
        private CancellationTokenSource? _transitionCancellationTokenSource;
        private readonly StringBuilder _transitionClassBuilder;
        private readonly HexeNavigationService _navigationService;
        private readonly INavigationInterception _navigationInterception;
        private readonly IHexeDialogService _dialogService;
        private readonly IHexeWindowService _windowService;
        private readonly IStringLocalizer<Translations> _stringLocalizer;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IClientApplicationConfiguration _applicationConfiguration;
        /// <summary>
        /// True so the first SetParametersAsync tracks changes. SetParametersAndTrackChanges clears
        /// it and SetParametersAsync sets it again.
        /// </summary>
        private bool _trackParameterChanges;

        public HexeRouter(HexeNavigationService navigationService,
                          INavigationInterception navigationInterception,
                          IHexeDialogService dialogService,
                          IHexeWindowService windowService,
                          IStringLocalizer<Translations> stringLocalizer,
                          ILoggerFactory loggerFactory,
                          IClientApplicationConfiguration applicationConfiguration)
        {
            // Default of 500 ms. SetParametersAndTrackChanges replaces it only when a supplied
            // value differs.
            TransitionDuration = 500;
            _renderContents = new List<RenderContent>(2);
            _currentComponentSequence = 1;
            _previousNavigationTask = Task.CompletedTask;
            _transitionClassBuilder = new StringBuilder();
            _navigationService = navigationService;
            _navigationInterception = navigationInterception;
            _dialogService = dialogService;
            _windowService = windowService;
            _stringLocalizer = stringLocalizer;
            _loggerFactory = loggerFactory;
            _applicationConfiguration = applicationConfiguration;
            _trackParameterChanges = true;
        }

        /// <summary>
        /// Rendered alone when a non-intercepted navigation matches no route.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public RenderFragment NotFound { get; set; }

        [Parameter]
        public RenderFragment? Navigating { get; set; }

        [Parameter]
        public bool HideNavigationInProgress { get; set; }

        /// <summary>
        /// Milliseconds. Written into the --animate-duration CSS variable and used as the
        /// transition timeout; 0 drops the old content at once.
        /// </summary>
        [Parameter]
        public int TransitionDuration { get; set; }

        /// <summary>
        /// When it returns true, both the first navigation and navigation-changed events are
        /// skipped. A null delegate lets navigation proceed.
        /// </summary>
        [Parameter]
        public Func<bool>? CancelNavigation { get; set; }

        /// <summary>
        /// Started before contents are rendered and awaited only after, together with
        /// OnNavigationEnd.
        /// </summary>
        [Parameter]
        public EventCallback OnNavigationStart { get; set; }

        /// <summary>
        /// Receives the new component instance once it has rendered, in parallel with its route
        /// events.
        /// </summary>
        [Parameter]
        public EventCallback<RenbetiaRoutableComponent?> OnEnterComponentInstanceCreated { get; set; }

        [Parameter]
        public EventCallback OnNavigationEnd { get; set; }

        public RenbetiaRoutableComponent? CurrentComponent => _previousComponentInstance;


        /// <summary>
        /// Called from InvokeObserveParameterChangeMethods on each tracked parameter set. It
        /// subscribes to configuration changes and then tries the first navigation.
        /// </summary>
        [ObserveParameterChange]
        private Task OnParametersChangedAsync(RenbetiaParameterChanges changes)
        {
            _applicationConfiguration.OnChange += ApplicationConfiguration_OnChange;
            return TryPerformFirstNavigationAsync();
        }

        /// <summary>
        /// Retries the first navigation on configuration changes, for example when CancelNavigation
        /// refused it earlier. It unsubscribes once the first navigation has been started.
        /// </summary>
        private async void ApplicationConfiguration_OnChange(ClientApplicationConfigurationChangeType changeType)
        {
            await TryPerformFirstNavigationAsync();
            if (_isFirstNavigateAlreadyCalled)
                _applicationConfiguration.OnChange -= ApplicationConfiguration_OnChange;
        }

        private Task TryPerformFirstNavigationAsync()
        {
            // CancelNavigation?.Invoke() != true treats a null delegate as "do not cancel",
            // because null != true.
            if (!_isFirstNavigateAlreadyCalled && CancelNavigation?.Invoke() != true)
            {
                // Set before the call, so a re-entrant attempt during the navigation returns a
                // completed task.
                _isFirstNavigateAlreadyCalled = true;
                return NavigateAsync(_navigationService.CurrentUri);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The handle must be stored before any render. Navigation events are handled from here on
        /// but are ignored until the handle is initialized.
        /// </summary>
        public void Attach(RenderHandle renderHandle)
        {
            _renderHandle = renderHandle;
            _navigationService.OnNavigationChanged += NavigationService_OnNavigationChanged;
        }

        public void Dispose()
        {
            _navigationService.OnNavigationChanged -= NavigationService_OnNavigationChanged;
            _applicationConfiguration.OnChange -= ApplicationConfiguration_OnChange;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The Navigating fragment uses sequence 0, and contents use their own sequences (2 and
        /// up), so the two never collide.
        /// </summary>
        private void Render(RenderTreeBuilder builder)
        {
            if (_isNavigationInProgress && Navigating != null)
                builder.AddContent(0, Navigating);

            foreach (var c in _renderContents)
                builder.AddContent(c.Sequence, c.RenderFragment);
        }

        private async Task NavigateAsync(NavigationUri navigateToUri,
                                         bool isNavigationIntercepted = false,
                                         bool createNewGroup = false,
                                         bool isNavigationReplacement = false)
        {
            // Cancels the navigation that is running, so its WaitAsync calls throw
            // OperationCanceledException and it reaches finally and completes its task.
            _navigationCancellationTokenSource?.Cancel();
            // The chain tail is swapped before awaiting. A third navigation therefore waits on the
            // second, not the first, and navigations run in arrival order.
            var previousNavigationTask = _previousNavigationTask;
            // RunContinuationsAsynchronously keeps SetResult in finally from running the next
            // queued navigation inline on this call stack.
            var navigateTaskCompletionSource = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            _previousNavigationTask = navigateTaskCompletionSource.Task;
            await previousNavigationTask;

            _navigationCancellationTokenSource = new CancellationTokenSource();
            var navigationCancellationToken = _navigationCancellationTokenSource.Token;

            // Shows the Navigating fragment, if one is set, while contents are built.
            _isNavigationInProgress = true;
            StateHasChanged();

            try
            {
                var onNavigationStartTask = OnNavigationStart.InvokeAsync();
                await RenderContentsAsync(navigateToUri, isNavigationIntercepted, createNewGroup, isNavigationReplacement, navigationCancellationToken);
                // WaitAsync stops this wait when a newer navigation cancels the token. The
                // callbacks themselves keep running.
                await Task.WhenAll(onNavigationStartTask, OnNavigationEnd.InvokeAsync()).WaitAsync(navigationCancellationToken);
            }
            catch (OperationCanceledException)
            {
                // Nothing to do.
            }
            catch (Exception ex)
            {
                // Logs the error and shows a localized alert, then falls through to finally so the
                // chain still advances.
                _loggerFactory.CreateLogger<HexeRouter>().LogError(ex, "An error occurred during router content navigation.");
                await _dialogService.ShowErrorAlertAsync(_stringLocalizer["GenericError"], _stringLocalizer["Warning"]);
            }
            finally
            {
                // Completes this link of the chain in every outcome, so a failed or cancelled
                // navigation never blocks the ones queued after it.
                navigateTaskCompletionSource.SetResult();
            }
        }

        private async ValueTask RenderContentsAsync(NavigationUri navigateToUri,
                                                    bool isNavigationIntercepted,
                                                    bool createNewGroup,
                                                    bool isNavigationReplacement,
                                                    CancellationToken cancellationToken)
        {
            // Returns control to the caller once before any route work, so everything below runs
            // as a continuation.
            await Task.Yield();

            NavigationUri? previousNavigateUri = null;
            if (_previousComponentInstance != null)
            {
                // For a replacement, the caller URI of the page being replaced becomes the
                // previous URI, so the new route data does not point back at the replaced page.
                previousNavigateUri = isNavigationReplacement ? _previousComponentInstance.RouteData.CallerUri : _previousComponentInstance.RouteData.Uri;
                // Runs synchronous then asynchronous deactivation before the new route is looked
                // up. The field is then cleared, so a failure later on leaves no deactivated
                // instance current.
                _previousComponentInstance.InvokeRouteDeactivate();
                await _previousComponentInstance.InvokeRouteDeactivateAsync();
                _previousComponentInstance = null;
            }

            var matchedRouteDefinition = _navigationService.RouteTable.FindDefinitionByNavigationUri(navigateToUri, out var matchedParameters);
            if (matchedRouteDefinition != null)
            {
                // A route without a RequirementCheck is allowed. A failed check renders
                // RenbetiaRoutableComponentDeny with the same route data instead.
                var isRequirementSatisfied = matchedRouteDefinition.RequirementCheck?.Invoke(_applicationConfiguration) ?? true;

                Type? previousRouteDefinitionComponentType = null;
                // Only index 0 gets an exit class. If that slot is NotFound content, the previous
                // type stays null and neither slot gets an animate__ effect.
                if (_renderContents.Count > 0)
                {
                    var previousRenderContent = _renderContents[0];
                    previousRouteDefinitionComponentType = previousRenderContent.RouteDefinition?.ComponentType;
                    if (previousRouteDefinitionComponentType != null)
                        previousRenderContent.TransitionEffectClass = GetContentTransitionEffectClass(previousRouteDefinitionComponentType, matchedRouteDefinition.ComponentType);
                }

                // Example: if the previous slot had sequence 2, this slot gets 3 and the wrapper
                // id router-content-3.
                var enterRenderContent = new RenderContent()
                {
                    Sequence = ++_currentComponentSequence,
                    RouteDefinition = matchedRouteDefinition,
                    TransitionEffectClass = GetContentTransitionEffectClass(previousRouteDefinitionComponentType, matchedRouteDefinition.ComponentType, true)
                };
                _renderContents.Add(enterRenderContent);

                // A URI the navigation service already tracks is a restore. A restore skips
                // RouteCreate and does not add a second in-progress entry.
                var restoredNavigationInProgress = _navigationService.FindNavigationInProgressByUri(navigateToUri) != null;
                var routeData = new HexeRouteData(navigateToUri, previousNavigateUri, matchedParameters, restoredNavigationInProgress);
                RenbetiaRoutableComponent? componentInstance = null;
                // The fragment closes over the local componentInstance, and the reference capture
                // assigns it whenever the fragment renders.
                enterRenderContent.RenderFragment = builder =>
                {
                    builder.OpenElement(0, "div");
                    builder.AddAttribute(1, "id", $"router-content-{enterRenderContent.Sequence}");
                    builder.AddAttribute(2, "class", $"router-content {enterRenderContent.TransitionEffectClass}");
                    // Example: TransitionDuration 500 renders style "--animate-duration:500ms;".
                    builder.AddAttribute(3, "style", $"--animate-duration:{TransitionDuration}ms;");

                    if (isRequirementSatisfied)
                        builder.OpenComponent(4, matchedRouteDefinition.ComponentType);
                    else
                        builder.OpenComponent<RenbetiaRoutableComponentDeny>(4);

                    builder.AddAttribute(5, "RouteData", routeData);
                    // The cast relies on every routed component, including the deny component,
                    // deriving from RenbetiaRoutableComponent.
                    builder.AddComponentReferenceCapture(6, reference => componentInstance = (RenbetiaRoutableComponent)reference);
                    builder.CloseComponent();
                    builder.CloseElement();
                };

                // With no duration, the outgoing slot is removed immediately and no transition
                // task is made. WaitTransitionAsync then only clears the class.
                if (_renderContents.Count > 1 && TransitionDuration == 0)
                {
                    _renderContents.RemoveAt(0);
                }
                else if (_renderContents.Count > 1)
                {
                    // The transition task is completed, not cancelled, when the linked token
                    // fires. This happens after TransitionDuration ms or when the navigation is
                    // cancelled, and either way WaitTransitionAsync then removes the old slot.
                    var transitionTaskCompletionSource = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
                    _transitionTask = transitionTaskCompletionSource.Task;
                    _transitionCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                    // CancelAfter treats -1 as infinite and throws for other negative values.
                    _transitionCancellationTokenSource.CancelAfter(TransitionDuration);
                    var transitionCancellationToken = _transitionCancellationTokenSource.Token;
                    // The completion source is passed as state, so the callback needs no closure.
                    transitionCancellationToken.Register(state =>
                    {
                        var transitionTaskCompletionSource = (TaskCompletionSource)state!;
                        transitionTaskCompletionSource.SetResult();
                    }, 
                    transitionTaskCompletionSource);
                }

                // Renders now so the new component is created and the reference capture assigns
                // componentInstance, which the lines below dereference.
                StateHasChanged();

                if (!restoredNavigationInProgress)
                {
                    // Records the history entry with the component's title and its server
                    // notifications (empty if it is not a handler). It also records the parent
                    // route's last URL template, the relative URI and the group flag.
                    _navigationService.AddNavigationInProgress(componentInstance.LocalizedTitle,
                                                               (componentInstance as IHexeServerNotificationHandler)?.ManagedServerNotifications ?? [],
                                                               routeData,
                                                               matchedRouteDefinition.ParentRoute?.UrlTemplates.LastOrDefault(),
                                                               navigateToUri.OriginalRelativeUri,
                                                               createNewGroup);
                }

                _previousComponentInstance = componentInstance;

                // Runs the creation callback, the route events and the transition wait together.
                // WaitAsync lets a newer navigation abandon the wait.
                await Task.WhenAll(OnEnterComponentInstanceCreated.InvokeAsync(componentInstance),
                                   InvokeComponentRouteEventsAsync(componentInstance, restoredNavigationInProgress),
                                   WaitTransitionAsync()).WaitAsync(cancellationToken);

                // The after-transition hooks run only once the old content has been removed and
                // the enter class cleared.
                componentInstance.InvokeAfterRouteTransition();
                await componentInstance.InvokeAfterRouteTransitionAsync();

                // Focus moves only at the Md breakpoint or wider, and the call is not awaited.
                // Index 0 now holds the new content.
                if (_windowService.Breakpoint >= HexeWindowBreakpoint.Md)
                    _ = Interops.HexeJsInterops.Dom.SetFocusOnFirstFocusableElement($"router-content-{_renderContents[0].Sequence}");
            }
            else
            {
                // With no match, a normal navigation replaces all contents with NotFound and no
                // transition. An intercepted link instead forces a full page load of its absolute
                // URI.
                if (!isNavigationIntercepted)
                {
                    _renderContents.Clear();
                    _renderContents.Add(new RenderContent()
                    {
                        Sequence = ++_currentComponentSequence,
                        RenderFragment = NotFound
                    });
                    StateHasChanged();
                }
                else
                {
                    _navigationService.NavigateTo(navigateToUri.OriginalAbsoluteUri, forceLoad:true);
                }
            }

            // Clears the in-progress flag and renders so the Navigating fragment disappears.
            _isNavigationInProgress = false;
            StateHasChanged();
        }

        private static async Task InvokeComponentRouteEventsAsync(RenbetiaRoutableComponent componentInstance, bool isRestore)
        {
            if (!isRestore)
            {
                componentInstance.InvokeRouteCreate();
                var routeCreateTask = componentInstance.InvokeRouteCreateAsync();
                // If RouteCreate did not finish synchronously, the component renders its interim
                // state before the task is awaited. A Faulted task is awaited and rethrows, while
                // a Canceled one is neither awaited nor observed.
                if (routeCreateTask.Status != TaskStatus.RanToCompletion && routeCreateTask.Status != TaskStatus.Canceled)
                {
                    componentInstance.StateHasChanged();
                    await routeCreateTask;
                }
            }

            await InvokeComponentRouteActivateAsync(componentInstance);
        }

        private static async Task InvokeComponentRouteActivateAsync(RenbetiaRoutableComponent componentInstance)
        {
            componentInstance.InvokeRouteActivate();
            var routeActivateTask = componentInstance.InvokeRouteActivateAsync();
            // Renders once right after activation starts, and again after an asynchronous
            // activation completes.
            componentInstance.StateHasChanged();
            if (routeActivateTask.Status != TaskStatus.RanToCompletion && routeActivateTask.Status != TaskStatus.Canceled)
            {
                await routeActivateTask;
                componentInstance.StateHasChanged();
            }
        }

        private async Task WaitTransitionAsync()
        {
            // The task is taken and the field cleared, so only one waiter removes the outgoing
            // slot.
            var transitionTask = _transitionTask;
            _transitionTask = null;
            if (transitionTask != null)
            {
                await transitionTask;
                _renderContents.RemoveAt(0);
                _transitionCancellationTokenSource?.Dispose();
            }

            // Expects at least one slot. Clearing the class leaves the remaining content without
            // animation classes after the transition.
            _renderContents[0].TransitionEffectClass = null;
            StateHasChanged();
        }

        private string GetContentTransitionEffectClass(Type? fromComponentType, Type toComponentType, bool enter = false)
        {
            // Example: moving from A to B with no custom pair, enter gives "transition
            // animate__animated transitioned enter ignore-space animate__fadeIn" and exit gives
            // "... transitioned_behind exit ignore-space animate__fadeOut". The builder is shared
            // and cleared on each call.
            _transitionClassBuilder.Clear()
                                   .Append("transition animate__animated")
                                   .Append(enter ? " transitioned enter" : " transitioned_behind exit")
                                   .Append(" ignore-space");
            if (fromComponentType != null)
            { 
                _transitionClassBuilder.Append(" animate__");
                // Custom effects are looked up by the (from, to) component type pair; entering
                // uses inEffect and exiting uses outEffect.
                if (HexeRouteDefinition.CustomTransitions.TryGetValue((fromComponentType, toComponentType), out var transition))
                    _transitionClassBuilder.Append(enter ? transition.inEffect : transition.outEffect);
                else
                    _transitionClassBuilder.Append(enter ? "fadeIn" : "fadeOut");
            }
            return _transitionClassBuilder.ToString();
        }

        private void StateHasChanged()
        {
            // All renders of this component go through the handle stored in Attach, using Render
            // as the fragment.
            _renderHandle.Render(Render);
        }

        private async void NavigationService_OnNavigationChanged(NavigationChangedEventArgs args)
        {
            // Ignores events that arrive before the handle is initialized or while
            // CancelNavigation returns true.
            if (_renderHandle.IsInitialized && CancelNavigation?.Invoke() != true)
                await NavigateAsync(_navigationService.ParseUri(args.Location), args.IsNavigationIntercepted, args.IsRequiredNewGroup, args.IsReplacement);
        }

        Task IHandleAfterRender.OnAfterRenderAsync()
        {
            // Enables link interception once, after the first render.
            if (!_navigationInterceptionEnabled)
            {
                _navigationInterceptionEnabled = true;
                return _navigationInterception.EnableNavigationInterceptionAsync();
            }
            return Task.CompletedTask;
        }

        protected bool IsInitialized { get; private set; }

        /// <inheritdoc/>
        public async Task SetParametersAsync(ParameterView parameters)
        {
            // Tracks changes only when the flag is set, then awaits the observer tasks, including
            // the first navigation, before the final render.
            List<Task>? invokeMethodTasks = null;
            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object?>?>? changes = null;
                SetParametersAndTrackChanges(parameters, ref changes);
                InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks);
            }

            _trackParameterChanges = true;
            IsInitialized = true;

            if (invokeMethodTasks is not null)
            {
                await Task.WhenAll(invokeMethodTasks);
            }

            StateHasChanged();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>?>? changes, int? previousIndex = null)
        {
            // A null previousIndex gives null + 1 = null, so index becomes 0; passing 0 gives 1.
            // Each level of the hierarchy keys its own changes.
            var index = previousIndex + 1 ?? 0;

            _trackParameterChanges = false;

            Dictionary<string, object?>? currChanges = null;

            // Only values that differ are assigned, and each is recorded with its previous value.
            // Unknown parameter names are ignored.
            foreach (var (name, value) in parameters)
            {
                switch (name)
                {
                    case nameof(NotFound):
                    {
                        var cast = (RenderFragment)value!;
                        // A change is null to non-null, or a non-null value that is not Equals to
                        // the new one; non-null to null counts because Equals(null) is false.
                        if (NotFound is null && value is not null || NotFound is not null && NotFound.Equals(value) == false)
                        {
                            var previousValue = NotFound;
                            NotFound = cast;
                            (currChanges ??= [])[nameof(NotFound)] = previousValue;
                        }
                        break;
                    }
                    case nameof(Navigating):
                    {
                        var cast = (RenderFragment?)value;
                        if (Navigating is null && value is not null || Navigating is not null && Navigating.Equals(value) == false)
                        {
                            var previousValue = Navigating;
                            Navigating = cast;
                            (currChanges ??= [])[nameof(Navigating)] = previousValue;
                        }
                        break;
                    }
                    case nameof(HideNavigationInProgress):
                    {
                        var cast = (bool)value!;
                        // Value-type parameters compare against the boxed value with Equals.
                        if (HideNavigationInProgress.Equals(value) == false)
                        {
                            var previousValue = HideNavigationInProgress;
                            HideNavigationInProgress = cast;
                            (currChanges ??= [])[nameof(HideNavigationInProgress)] = previousValue;
                        }
                        break;
                    }
                    case nameof(TransitionDuration):
                    {
                        var cast = (int)value!;
                        if (TransitionDuration.Equals(value) == false)
                        {
                            var previousValue = TransitionDuration;
                            TransitionDuration = cast;
                            (currChanges ??= [])[nameof(TransitionDuration)] = previousValue;
                        }
                        break;
                    }
                    case nameof(CancelNavigation):
                    {
                        var cast = (Func<bool>?)value;
                        if (CancelNavigation is null && value is not null || CancelNavigation is not null && CancelNavigation.Equals(value) == false)
                        {
                            var previousValue = CancelNavigation;
                            CancelNavigation = cast;
                            (currChanges ??= [])[nameof(CancelNavigation)] = previousValue;
                        }
                        break;
                    }
                    case nameof(OnNavigationStart):
                    {
                        var cast = (EventCallback)value!;
                        if (OnNavigationStart.Equals(value) == false)
                        {
                            var previousValue = OnNavigationStart;
                            OnNavigationStart = cast;
                            (currChanges ??= [])[nameof(OnNavigationStart)] = previousValue;
                        }
                        break;
                    }
                    case nameof(OnEnterComponentInstanceCreated):
                    {
                        var cast = (EventCallback<RenbetiaRoutableComponent?>)value!;
                        if (OnEnterComponentInstanceCreated.Equals(value) == false)
                        {
                            var previousValue = OnEnterComponentInstanceCreated;
                            OnEnterComponentInstanceCreated = cast;
                            (currChanges ??= [])[nameof(OnEnterComponentInstanceCreated)] = previousValue;
                        }
                        break;
                    }
                    case nameof(OnNavigationEnd):
                    {
                        var cast = (EventCallback)value!;
                        if (OnNavigationEnd.Equals(value) == false)
                        {
                            var previousValue = OnNavigationEnd;
                            OnNavigationEnd = cast;
                            (currChanges ??= [])[nameof(OnNavigationEnd)] = previousValue;
                        }
                        break;
                    }
                }
            }

            // A level entry is added only when something changed, so changes stays null when
            // nothing did.
            if (currChanges is not null)
            {
                (changes ??= [])[index] = currChanges;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>?>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
        {
            // Looks up this level's changes, which may be null. OnParametersChangedAsync is still
            // called on every tracked parameter set, even with no changes.
            var index = previousIndex + 1 ?? 0;

            Dictionary<string, object?>? currChanges = null;
            changes?.TryGetValue(index, out currChanges);

            (invokeMethodTasks ??= []).Add(OnParametersChangedAsync(new RenbetiaParameterChanges(currChanges)));
        }
    }
}
