using System.Text;
using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Interops;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Skeleton;

namespace Telvevan.Components.Tabs;

/// <summary>
///     Generates a horizontal or vertical tab interface allowing users to switch between different content sections.
///     The component supports standard tab navigation, stepper mode for sequential flows,
///     and configurable transition animations between tabs.
/// </summary>
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeTabs
{
    private const int DEFAULT_TRANSITION_DURATION_MILLISECONDS = 500;

    private bool _transitionInProgress;
    private TaskCompletionSource _transitionTaskCompletionSource;
    private bool _areTabsWithoutContent;
    private string _cssClass;

    [PreserveState]
    private readonly ComponentStateReference<int> _currentId = new ComponentStateReference<int>(0);

    private string _tabsContentContainerHeight = "0px";
    private string _tabsContentContainerOverflow = "initial";

    private readonly List<HexeTab> _tabs = new List<HexeTab>();

    private readonly string _elementId = ComponentHelper.CreateUniqueId("tabs");
    private readonly List<RenderContent> _renderContents = new List<RenderContent>(2);

    private readonly StringBuilder _cssClassBuilder = new StringBuilder();
    private readonly StringBuilder _transitionClassBuilder = new StringBuilder();

    private bool _isStateRestored;

    private bool _tabsChanged;

    /// <summary>
    /// Gets or sets a value indicating whether the tab component is in a loading state.
    /// When true, tab headers are replaced by skeleton placeholders.
    /// </summary>
    [CascadingParameter(Name = "IsLoading")]
    public bool IsLoading { get; set; }

    /// <summary>
    /// Gets or sets the cascading <see cref="ITelleVotateHandler"/> from a parent component.
    /// When changed and not null, the component restores and stores its state using a key derived
    /// from the parent store key and the tabs <see cref="Name"/>.
    /// </summary>
    [CascadingParameter]
    public ITelleVotateHandler ParentStateHandler { get; set; }

    /// <summary>
    /// Design view tabs. Only view <see cref="Tabs.HexeTab"/> components inside.
    /// </summary>
    [Parameter, EditorRequired]
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    [Parameter, EditorRequired]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the style.
    /// </summary>
    [Parameter]
    public string Style { get; set; }

    /// <summary>
    /// Gets or sets the class.
    /// </summary>
    [Parameter]
    public string Class { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is vertical.
    /// </summary>
    [Parameter]
    public bool IsVertical { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is stepper.
    /// </summary>
    [Parameter]
    public bool IsStepper { get; set; }

    /// <summary>
    /// Gets or sets the style of the tabs.
    /// </summary>
    [Parameter]
    public HexeTabsStyle TabsStyle { get; set; }

    /// <summary>
    /// Gets or sets the transition duration between tabs.
    /// </summary>
    [Parameter]
    public int TransitionDuration { get; set; } = DEFAULT_TRANSITION_DURATION_MILLISECONDS;

    /// <summary>
    /// Gets or sets the current tab id changed event.
    /// </summary>
    [Parameter]
    public EventCallback<int> CurrentTabIdChanged { get; set; }

    /// <summary>
    /// Gets or sets the on current content render event.
    /// </summary>
    [Parameter]
    public EventCallback OnCurrentContentRender { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [automatic focus].
    /// </summary>
    [Parameter]
    public bool AutoFocus { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [automatic select].
    /// </summary>
    [Parameter]
    public bool AutoSelect { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether clicking tab headers is disabled in the stepper mode.
    /// When set to true, users cannot navigate between steps by clicking on the step headers,
    /// enforcing sequential navigation through the stepper flow.
    /// </summary>
    [Parameter]
    public bool DisableStepperClickNavigation { get; set; }

    [ObserveParameterChange(nameof(ParentStateHandler))]
    private void OnParentStateHandlerChanged(ITelleVotateHandler a)
    {
        if (ParentStateHandler != null)
        {
            // For example, a StoreKey "form" and a Name "main" give the key "form_tbs_main". State
            // is restored before it is stored, so a saved tab id wins over the default 0.
            var key = $"{ParentStateHandler.StoreKey}_tbs_{Name}";
            _isStateRestored = TelleVotateService.RestoreState(key, this);
            TelleVotateService.StoreState(key, this);
        }
    }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // Classes are always built on the first parameter set, and afterwards only when an input
        // they depend on changes.
        if (!IsInitialized
            || parametersChanged.Contains(nameof(IsLoading))
            || parametersChanged.Contains(nameof(IsVertical))
            || parametersChanged.Contains(nameof(Class))
            || parametersChanged.Contains(nameof(TabsStyle)))
        {
            UpdateClasses();
        }

        if (parametersChanged.Contains(nameof(IsLoading)) || parametersChanged.Contains(nameof(DisableStepperClickNavigation)))
        {
            // Only the current tab's class depends on these two parameters, so the other tabs are
            // not refreshed.
            _tabs.FirstOrDefault(tab => tab.Id == _currentId)?.UpdateClass();
        }
    }

    /// <inheritdoc />
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (_tabsChanged)
        {
            // The flag is cleared before awaiting, so a render during the move does not start a
            // second setup.
            _tabsChanged = false;

            await MoveToContentOnSetupAsync();
        }
    }

    /// <summary>
    /// Adds a tab to the collection.
    /// </summary>
    /// <param name="tab">The tab to add.</param>
    /// <exception cref="System.InvalidOperationException"></exception>
    internal void AddTab(HexeTab tab)
    {
        _tabs.Add(tab);

        // All tabs must agree on whether they have content. The check runs after the add, so a
        // mismatching tab is already in the list when the exception is thrown.
        for (var i = 0; i < _tabs.Count; i++)
        {
            var currentTab = _tabs[i];
            if (i == 0)
            {
                _areTabsWithoutContent = currentTab.ChildContent == null;
            }
            else
            {
                if (_areTabsWithoutContent != (currentTab.ChildContent == null))
                {
                    throw new InvalidOperationException("All tabs must have the same behavior. If one tab does not have the content then all tabs must not have it");
                }
            }
        }

        // The flag defers the setup move to the next OnAfterRenderAsync, after the added or
        // removed tabs have rendered their headers.
        _tabsChanged = true;
    }

    /// <summary>
    /// Removes a tab from the collection.
    /// </summary>
    /// <param name="tab">The tab to remove.</param>
    internal void RemoveTab(HexeTab tab)
    {
        _tabs.Remove(tab);

        _tabsChanged = true;
    }

    /// <summary>
    /// Renders this component.
    /// </summary>
    internal void Render()
    {
        StateHasChanged();
    }

    /// <summary>
    /// Moves the next visible, non-disabled tab into view.
    /// </summary>
    /// <returns>A task that completes when the tab transition has finished.</returns>
    public Task MoveToNextContentAsync()
    {
        var nextId = GetPreviousOrNextTabId(checkForward: true);

        return nextId is not null ? MoveToContentAsync(nextId.Value) : Task.CompletedTask;
    }

    /// <summary>
    /// Moves the previous visible, non-disabled tab into view.
    /// </summary>
    /// <returns>A task that completes when the tab transition has finished.</returns>
    public Task MoveToPreviousContentAsync()
    {
        var previousId = GetPreviousOrNextTabId();

        return previousId is not null ? MoveToContentAsync(previousId.Value) : Task.CompletedTask;
    }

    /// <summary>
    /// Handles tab header click and moves to that tab when allowed.
    /// Does nothing when <see cref="DisableStepperClickNavigation"/> is true.
    /// </summary>
    /// <param name="tab">The tab whose header was clicked.</param>
    /// <returns>A task that completes when navigation finishes or is skipped.</returns>
    public Task OnTabHeaderClickAsync(HexeTab tab)
    {
        // Header clicks are ignored entirely while DisableStepperClickNavigation is set, whatever
        // mode the tabs are in.
        return DisableStepperClickNavigation ? Task.CompletedTask : MoveToContentAsync(tab.Id);
    }

    /// <summary>
    /// Moves to the content associated with the specified tab id.
    /// </summary>
    /// <param name="tabId">The identifier of the tab to display.</param>
    /// <param name="skipNotifyTabIdChange">When <see langword="true"/>, does not invoke <see cref="CurrentTabIdChanged"/>.</param>
    /// <returns>A task that completes when the tab transition has finished.</returns>
    public Task MoveToContentAsync(int tabId, bool skipNotifyTabIdChange = false)
    {
        return MoveToContentAsync(tabId, false, skipNotifyTabIdChange);
    }

    private async Task MoveToContentOnSetupAsync()
    {
        // Without AutoSelect, a tab is chosen on setup only when a stored state was restored.
        if (_tabs.Count > 0 && (AutoSelect || _isStateRestored))
        {
            var currentTab = _tabs.FirstOrDefault(tab => tab.Id == _currentId);
            // A restored or default id that points at a missing or invisible tab falls back to the
            // first visible tab. If no tab is visible, the id stays unchanged.
            if (currentTab?.IsVisible() != true)
            {
                var visibleId = _tabs.FirstOrDefault(tab => tab.IsVisible())?.Id;
                if (visibleId != null)
                {
                    _currentId.Set(visibleId.Value);
                }
            }

            // A tab that is already selected only needs a re-render and the render callback, not a
            // new transition.
            if (currentTab?.IsSelected == true)
            {
                StateHasChanged();
                await OnCurrentContentRender.InvokeAsync();
            }
            else
            {
                await MoveToContentAsync(_currentId, force: true);
            }
        }
    }

    private async Task MoveToContentAsync(int tabId, bool force, bool skipNotifyChange = false)
    {
        // A request made while a transition runs is dropped, not queued. The in-progress flag is
        // also set when tabs have no content, so that path must reach the reset at the end.
        if (_transitionInProgress || _tabs.Count <= 0)
        {
            return;
        }

        // Setup passes force so the stored id is applied even when it already equals the current
        // id.
        if (_currentId == tabId && !force)
        {
            return;
        }

        var tab = _tabs.FirstOrDefault(tab => tab.Id == tabId);
        if (tab is null || tab.Disabled)
        {
            return;
        }

        int previousId = _currentId;
        _currentId.Set(tabId);

        // The previous tab is deselected before the new one is selected, so that at most one tab
        // is marked selected.
        if (previousId > -1)
        {
            var previousTab = _tabs.FirstOrDefault(tab => tab.Id == previousId);
            if (previousTab is not null)
            {
                previousTab.IsSelected = false;
            }
        }

        tab.IsSelected = true;

        _transitionInProgress = true;
        // Continuations run asynchronously, so code awaiting this transition does not resume
        // inline inside SetResult while the flags are still being reset.
        _transitionTaskCompletionSource = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

        // Yielding lets the calling event handler or render pass finish before the scroll and
        // content swap run on the selected tab.
        await Task.Yield();

        HexeJsInterops.Dom.ScrollToElement(tab.ElementId, _elementId, false, "smooth", -120);

        if (!_areTabsWithoutContent)
        {
            _renderContents.Add(new RenderContent
            {
                ContainerElementId = ComponentHelper.CreateUniqueId("tabsc"),
                HexeTab = tab,
                TransitionEffectClass = GetContentTransitionEffectClass(true),
            });
            // With two entries, the old panel fades out while the new one fades in. The container
            // height is pinned to the old panel's scrollHeight so it does not collapse while both
            // are rendered.
            if (_renderContents.Count > 1)
            {
                _renderContents[0].TransitionEffectClass = GetContentTransitionEffectClass();
                _tabsContentContainerHeight = $"{HexeJsInterops.Dom.GetPropertyIntValue(_renderContents[0].ContainerElementId, "scrollHeight")}px";
            }
            _tabsContentContainerOverflow = "hidden";

            StateHasChanged();

            await OnCurrentContentRender.InvokeAsync();

            // This runs after the new panel has rendered, so the height changes from the old
            // panel's height to the new one's, which lets the resize animate.
            _tabsContentContainerHeight = $"{HexeJsInterops.Dom.GetPropertyIntValue(_renderContents[^1].ContainerElementId, "scrollHeight")}px";

            await OnCurrentContentRender.InvokeAsync();

            _renderContents[^1].TransitionEffectClass = null;
            // Once the measured height has been applied, it is released to auto so later content
            // changes in the panel can resize the container freely.
            _tabsContentContainerHeight = "auto";
            _tabsContentContainerOverflow = "initial";

            if (_renderContents.Count > 1)
            {
                // The outgoing panel stays in the list until its fade-out has had
                // TransitionDuration ms, for example 500 ms by default. It is then removed, so the
                // list holds at most two entries after each move.
                await Task.Delay(TransitionDuration);

                _renderContents.RemoveAt(0);
            }

            await OnCurrentContentRender.InvokeAsync();

            if (AutoFocus)
            {
                // Focus the first focusable element in the active content panel
                HexeJsInterops.Dom.SetFocusOnFirstFocusableElement(_renderContents[^1].ContainerElementId);
            }
        }

        if (!skipNotifyChange)
        {
            // The change is reported only after the transition has finished, and it is not
            // awaited, so a slow handler cannot hold the in-progress flag.
            CurrentTabIdChanged.InvokeAsync(_currentId).AndForget();
        }

        _transitionInProgress = false;
        _transitionTaskCompletionSource.SetResult();
        _transitionTaskCompletionSource = null;
    }

    private void UpdateClasses()
    {
        _cssClassBuilder.Clear().Append("hexe-tabs");

        if (IsLoading)
        {
            _cssClassBuilder.Append(" overflow-hidden");
        }

        if (IsVertical)
        {
            _cssClassBuilder.Append(" vertical");
        }
        else
        {
            _cssClassBuilder.Append(" horizontal");
        }

        // The style enum name, lowercased, is used directly as a CSS class.
        _cssClassBuilder.Append(' ').Append(TabsStyle.ToString().ToLowerInvariant());

        if (IsStepper)
        {
            _cssClassBuilder.Append(" stepper");
        }

        // A null Class appends nothing but leaves a trailing space.
        _cssClassBuilder.Append(' ').Append(Class);

        _cssClass = _cssClassBuilder.ToString();
    }

    /// <summary>
    /// The builder is shared and is cleared after each use. isSetup omits the fade animation class
    /// while keeping the positioning classes.
    /// </summary>
    private string GetContentTransitionEffectClass(bool enter = false, bool isSetup = false)
    {
        _transitionClassBuilder.Append("transition animate__animated");
        _transitionClassBuilder.Append(enter ? " transitioned" : " transitioned_behind");

        if (!isSetup)
        {
            _transitionClassBuilder.Append(" animate__").Append(enter ? "fadeIn" : "fadeOut");
        }

        _transitionClassBuilder.Append(" ignore-space");

        var transitionEffectClass = _transitionClassBuilder.ToString();
        _transitionClassBuilder.Clear();

        return transitionEffectClass;
    }

    private IEnumerable<HexeTab> OrderedVisibleTabs()
    {
        // A duplicate Id keeps only its first tab. Tabs sort by Order, and equal Order values fall
        // back to Id.
        return _tabs.DistinctBy(tab => tab.Id)
            .Where(tab => !tab.IsHidden)
            .OrderBy(tab => tab.Order)
            .ThenBy(tab => tab.Id);
    }

    /// <summary>
    /// The scan walks forward and keeps the last tab seen before the current one. Reversing the
    /// sequence turns "previous" into "next". The result is null when the current tab is already
    /// first in that direction. With no current tab, the first tab in that direction is returned. A
    /// current tab that is hidden is never matched, so the last tab in that direction is returned.
    /// </summary>
    private int? GetPreviousOrNextTabId(bool checkForward = false)
    {
        var currentTab = _tabs.FirstOrDefault(tab => tab.Id == _currentId);

        var orderedTabs = OrderedVisibleTabs();

        if (checkForward)
        {
            orderedTabs = orderedTabs.Reverse();
        }

        if (currentTab is null)
        {
            return orderedTabs.FirstOrDefault()?.Id;
        }

        HexeTab tab = null;
        foreach (var t in orderedTabs)
        {
            if (t.Id == currentTab.Id)
            {
                break;
            }

            tab = t;
        }

        return tab?.Id;
    }

    private sealed class RenderContent
    {
        public string ContainerElementId { get; set; }

        public HexeTab HexeTab { get; set; }

        public string TransitionEffectClass { get; set; }
    }
}
