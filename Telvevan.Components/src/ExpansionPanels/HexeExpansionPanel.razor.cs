using System;
using System.Text;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Layout;
using Telvevan.Validation;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.ExpansionPanels;

/// <summary>
/// Enables the display and toggling of content within an expandable panel.
/// </summary>
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeExpansionPanel : ComponentBase, IDisposable
{
    /// <summary>
    /// Reused by every UpdateClass call instead of allocating a new builder each time.
    /// </summary>
    private readonly StringBuilder _cssClassBuilder = new();

    private bool _trackParameterChanges = true;

    private HexeExpandableContainer _expandableContainer;
    private RenderFragment _renderTitle;
    private string _cssClass;

    /// <summary>
    /// Gets or sets the cascaded parameter referring to the parent <see cref="HexeExpansionPanels"/> component.
    /// </summary>
    [CascadingParameter]
    public HexeExpansionPanels ParentExpansionPanels { get; set; }

    /// <summary>
    /// Gets or sets the content to be displayed or hidden when toggling the panel.
    /// </summary>
    [Parameter, EditorRequired]
    public RenderFragment Content { get; set; }

    /// <summary>
    /// Gets or sets the title to display on the panel header.
    /// </summary>
    [Parameter]
    public RenderFragment Title { get; set; }

    /// <summary>
    /// Gets or sets the panel title to display on the panel header when it is collapsed.
    /// </summary>
    [Parameter]
    public RenderFragment CollapsedTitle { get; set; }

    /// <summary>
    /// Gets or sets the panel title to display on the panel header when it is expanded.
    /// </summary>
    [Parameter]
    public RenderFragment ExpandedTitle { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the expansion panel is open by default when it is first created.
    /// </summary>
    [Parameter]
    public bool StartOpen { get; set; }

    /// <summary>
    /// Gets or sets the CSS class(es) to be applied to the expansion panel.
    /// </summary>
    [Parameter]
    public string Class { get; set; }

    internal string ElementId { get; } = ComponentHelper.CreateUniqueId("exp");

    /// <summary>
    /// Reads as Closed until the container reference is set by the first render.
    /// </summary>
    internal TransitionState CurrentState
    {
        get
        {
            return _expandableContainer?.CurrentState ?? TransitionState.Closed;
        }
    }

    /// <summary>
    /// Position in the parent's list. AddPanel assigns it and RemovePanel renumbers it, and
    /// UpdateClass uses it to find the neighbouring panels.
    /// </summary>
    internal int ListIndex { get; set; }

    /// <summary>
    /// Registers with the parent once it is cascaded. The parent then assigns ListIndex and builds
    /// the first class string.
    /// </summary>
    [ObserveParameterChange(nameof(ParentExpansionPanels))]
    private void OnParentExpansionPanelsChanged(HexeExpansionPanels _)
    {
        ParentExpansionPanels.AddPanel(this);
    }

    [ObserveParameterChange(nameof(Title), nameof(CollapsedTitle))]
    private void OnTitleChanged()
    {
        // While the panel is closed, the header shows CollapsedTitle and falls back to Title.
        _renderTitle = CurrentState == TransitionState.Open || CurrentState == TransitionState.Opening
            ? ExpandedTitle ?? Title
            : CollapsedTitle ?? Title;
    }

    /// <inheritdoc/>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // The container reference exists only after the first render. The parent refuses a
        // start-open panel while another is open or opening and AllowMultiPanel is false, so only
        // the first StartOpen panel opens.
        if (firstRender && StartOpen && ParentExpansionPanels.AllowExpansionPanelStartOpen())
        {
            await OpenAsync();
        }
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        // The parent renumbers the ListIndex of the remaining panels.
        ParentExpansionPanels.RemovePanel(this);

        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Toggles the expansion panel between open and collapsed.
    /// </summary>
    public Task ToggleAsync()
    {
        return ToggleAsync(null);
    }

    /// <summary>
    /// Toggles the expansion panel between open and collapsed depending the specified <paramref name="forceOpen"/> parameter.
    /// </summary>
    public async Task ToggleAsync(bool? forceOpen)
    {
        // Clicks are ignored while any panel in the group is toggling or this panel is
        // mid-animation, so transitions never overlap.
        if (ParentExpansionPanels.ToggleInProgress
            || _expandableContainer.CurrentState == TransitionState.Closing
            || _expandableContainer.CurrentState == TransitionState.Opening)
        {
            return;
        }

        // The flag is shared by the whole group, so every exit path below must clear it.
        ParentExpansionPanels.ToggleInProgress = true;

        // With a null argument, this is true when the panel is Closed.
        bool toClose = forceOpen ?? _expandableContainer.CurrentState == TransitionState.Closed;

        // If the requested state already holds, nothing runs, but the flag is still released.
        if ((toClose && _expandableContainer.CurrentState == TransitionState.Open)
            || (!toClose && _expandableContainer.CurrentState == TransitionState.Closed))
        {
            ParentExpansionPanels.ToggleInProgress = false;

            return;
        }

        if (_expandableContainer.CurrentState == TransitionState.Closed)
        {
            await OpenAsync();
        }
        else if (_expandableContainer.CurrentState == TransitionState.Open)
        {
            await CloseAsync();
        }

        ParentExpansionPanels.ToggleInProgress = false;
    }

    internal async Task OpenAsync()
    {
        _renderTitle = ExpandedTitle ?? Title;

        // Not awaited yet, so the animation runs alongside the closing of other panels and the
        // class updates.
        var openTask = _expandableContainer.OpenAsync();

        // In single-panel mode this closes every other panel at the same time.
        Task notifyParentComponentTask = ParentExpansionPanels.OnPanelOpeningAsync(ElementId);

        // The first update sees the Opening state and adds "open" as the animation starts.
        UpdateClass(skipRender: false);

        await ParentExpansionPanels.UpdateSiblingPanelsClassesAsync(ListIndex);

        // The second update runs after both the transition and the sibling closes finish, when the
        // state is Open.
        await Task.WhenAll(openTask, notifyParentComponentTask);

        UpdateClass(skipRender: false);
    }

    internal async Task CloseAsync()
    {
        _renderTitle = CollapsedTitle ?? Title;

        // Not awaited yet, so the neighbours' classes can update during the animation.
        var closeTask = _expandableContainer.CloseAsync();

        UpdateClass(skipRender: false);

        await ParentExpansionPanels.UpdateSiblingPanelsClassesAsync(ListIndex);

        // After the container finishes closing, the class is rebuilt for the Closed state.
        await closeTask;

        UpdateClass(skipRender: false);
    }

    /// <summary>
    /// Rebuilds the whole class string from scratch. AddPanel passes skipRender true so that
    /// registration triggers no render of this panel.
    /// </summary>
    internal void UpdateClass(bool skipRender = false)
    {
        _cssClassBuilder.Clear()
            .Append("hexe-expansion-panel");

        bool isOpen = false;

        // Opening counts as open, so the class appears as soon as the animation starts.
        if (CurrentState == TransitionState.Open || CurrentState == TransitionState.Opening)
        {
            isOpen = true;

            _cssClassBuilder.Append(" open");
        }

        // El border-tales se lo aplicamos a todos los panels en vez de qiotar priedades en caso de que no sea el último panel,
        // ya que si no se abre primero otro panel entonces el ultimo panel obtendría el border-radius porque lo estaria aplicando
        // el css rule de '.hexe-expansion-panel.open ~ .hexe-expansion-panel' y retrocedería al estado inicial al cerrar los otros
        // paneles
        // La unica forma de retirar el border-radius a algún panel que no sea el último es usar el componente HexeExpansionPanels
        // para indicarle cuál panel se está abriendo
        if (ParentExpansionPanels.Style == HexeExpansionPanelsStyle.IsolatedCard)
        {
            _cssClassBuilder.Append(" hexe-section-container");

            // A non-open panel loses rounding on each side whose neighbour is Closed or Closing,
            // so the closed panels join into one card. A missing neighbour yields null and keeps
            // that side rounded. For example, index 0 has no panel at -1 and keeps its top
            // rounding.
            if (!isOpen)
            {
                TransitionState? nextPanelState = ParentExpansionPanels.GetPanelTransitionState(ListIndex - 1);

                if (nextPanelState != null && (nextPanelState == TransitionState.Closed || nextPanelState == TransitionState.Closing))
                {
                    _cssClassBuilder.Append(" no-rounded-top");
                }

                TransitionState? previousPanelState = ParentExpansionPanels.GetPanelTransitionState(ListIndex + 1);

                if (previousPanelState != null && (previousPanelState == TransitionState.Closed || previousPanelState == TransitionState.Closing))
                {
                    _cssClassBuilder.Append(" no-rounded-bottom");
                }
            }
        }

        // Class may be null. Appending null adds nothing and leaves only the trailing space.
        _cssClassBuilder.Append(' ').Append(Class);

        _cssClass = _cssClassBuilder.ToString();

        if (!skipRender)
        {
            StateHasChanged();
        }
    }
}
