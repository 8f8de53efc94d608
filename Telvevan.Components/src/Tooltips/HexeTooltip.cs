namespace Telvevan.Components.Tooltips;

using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Services;
using Telvevan.Components.Services.Tooltip;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// A tooltip component that displays additional information when hovering over child content.
/// The tooltip itself is rendered by a <see cref="HexeTooltipProvider"/>, which must be added to the host.
/// </summary>
/// <example>
/// <code>
/// <![CDATA[
/// <HexeTooltip Text="Click to edit">
///     <span>Edit</span>
/// </HexeTooltip>
/// ]]>
/// </code>
/// </example>
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeTooltip : ComponentBase, IDisposable
{
    private const int DEFAULT_SHOW_DELAY = 150;
    private const int HIDE_DELAY = 200;

    private HexeTooltipInstance _tooltipInstance;
    private CancellationTokenSource _pendingTransitionCancellation;

    private readonly string _elementId;
    private readonly string _referenceElementId;
    private readonly HexeOverlapService _overlapService;
    private readonly IHexeTooltipService _tooltipService;

    /// <summary>
    /// The content that will trigger the tooltip on hover.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// The rich content to display inside the tooltip.
    /// Takes priority over <see cref="Text"/>.
    /// </summary>
    [Parameter]
    public RenderFragment Content { get; set; }

    /// <summary>
    /// Plain text content to display inside the tooltip.
    /// Used only when <see cref="Content"/> is not set.
    /// </summary>
    [Parameter]
    public string Text { get; set; }

    /// <summary>
    /// Delay in milliseconds before the tooltip appears on hover.
    /// Defaults to 150ms.
    /// </summary>
    [Parameter]
    public int? Delay { get; set; }

    /// <summary>
    /// Additional CSS class for the tooltip reference element.
    /// </summary>
    [Parameter]
    public string Class { get; set; }

    /// <summary>
    /// Initializes a new instance of <see cref="HexeTooltip"/>.
    /// </summary>
    /// <param name="overlapService">The overlap service managing z-index for overlaying components.</param>
    /// <param name="tooltipService">The service used to show and hide tooltip instances.</param>
    public HexeTooltip(HexeOverlapService overlapService, IHexeTooltipService tooltipService)
    {
        _overlapService = overlapService;
        _tooltipService = tooltipService;

        _elementId = ComponentHelper.CreateUniqueId("tlp");
        _referenceElementId = _elementId + "-reference";
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        GC.SuppressFinalize(this);

        CancelPendingTransition();
        Hide();
    }

    /// <summary>
    /// Each enter restarts the pending transition. A leave that comes within the delay cancels this
    /// show, and an enter during the hide delay cancels the hide.
    /// </summary>
    private async Task OnMouseEnterAsync()
    {
        var cancellationToken = RestartPendingTransition();

        try
        {
            // A null Delay falls back to 150 ms. Cancellation surfaces as an exception here and is
            // treated as "do nothing".
            await Task.Delay(Delay ?? DEFAULT_SHOW_DELAY, cancellationToken);
        }
        catch (OperationCanceledException)
        {
            return;
        }

        // Defensive second check in case cancellation lands after the delay has completed.
        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        // Only one instance per tooltip is ever shown. A repeated enter while it is visible keeps
        // the existing one.
        if (_tooltipInstance is not null)
        {
            return;
        }

        // The z-index is captured at show time, so the tooltip stacks above whatever overlays are
        // open at that moment.
        _tooltipInstance = new HexeTooltipInstance
        {
            ReferenceElementId = _referenceElementId,
            ZIndex = _overlapService.CurrentZIndex,
            RenderContent = RenderTooltipContent
        };

        _tooltipService.Show(_tooltipInstance);
    }

    private async Task OnMouseLeaveAsync()
    {
        var cancellationToken = RestartPendingTransition();

        try
        {
            await Task.Delay(HIDE_DELAY, cancellationToken);
        }
        catch (OperationCanceledException)
        {
            return;
        }

        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        Hide();
    }

    /// <summary>
    /// Safe to call repeatedly. The instance is cleared so the next enter can create a fresh one.
    /// </summary>
    private void Hide()
    {
        if (_tooltipInstance is null)
        {
            return;
        }

        _tooltipService.Hide(_tooltipInstance);
        _tooltipInstance = null;
    }

    /// <summary>
    /// Cancels and disposes any earlier source before creating a new one, so only the latest enter
    /// or leave can complete.
    /// </summary>
    private CancellationToken RestartPendingTransition()
    {
        CancelPendingTransition();
        _pendingTransitionCancellation = new CancellationTokenSource();

        return _pendingTransitionCancellation.Token;
    }

    private void CancelPendingTransition()
    {
        if (_pendingTransitionCancellation is not null)
        {
            _pendingTransitionCancellation.Cancel();
            _pendingTransitionCancellation.Dispose();
            _pendingTransitionCancellation = null;
        }
    }

    /// <summary>
    /// Content wins over Text. With neither set, the tooltip renders empty.
    /// </summary>
    private void RenderTooltipContent(RenderTreeBuilder builder)
    {
        if (Content is not null)
        {
            builder.AddContent(0, Content);
            return;
        }

        if (!string.IsNullOrEmpty(Text))
        {
            builder.AddContent(1, Text);
        }
    }

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", _referenceElementId);
        __builder.AddAttribute(2, "class", Class);
        // Non-rendering handlers keep hover events from re-rendering this component. The tooltip
        // itself is drawn by the provider.
        __builder.AddAttribute(3, "onmouseenter",
            EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(OnMouseEnterAsync)));
        __builder.AddAttribute(4, "onmouseleave",
            EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(OnMouseLeaveAsync)));
        __builder.AddContent(5, ChildContent);
        __builder.CloseElement();
    }
}
