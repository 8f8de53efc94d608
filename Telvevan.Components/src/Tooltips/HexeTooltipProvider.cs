/*
 * Renders each active tooltip as a positioned div and drives the JavaScript popover for it. The
 * tooltip service raises add and remove events. An add assigns a content id and re-renders, and
 * after that render each instance not yet shown is initialized and shown through an interop queue
 * keyed by its reference element id. A remove hides and disposes the popover, then drops the
 * instance and re-renders. The set of shown content ids is the shared state that limits
 * initialization to once per instance and decides which popovers need teardown.
 */
namespace Telvevan.Components.Tooltips;

using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Interops;
using Telvevan.Components.Popovers;
using Telvevan.Components.Services.Tooltip;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

/// <summary>
/// Tooltip provider for use with <see cref="HexeTooltip"/>. Placement and runtime positioning
/// are delegated to the JavaScript popover interop; this component owns only the popover element lifetime.
/// </summary>
public class HexeTooltipProvider : ComponentBase, IDisposable
{
    private const int TOOLTIP_OFFSET = 5;

    /// <summary>
    /// Content ids whose popover has been initialized; a false result from Add in
    /// OnAfterRenderAsync skips instances already shown on an earlier render.
    /// </summary>
    private readonly HashSet<string> _shownContentElementIds;
    private readonly List<HexeTooltipInstance> _tooltipInstances;
    private readonly IHexeTooltipService _tooltipService;

    /// <summary>
    /// Initializes a new instance of <see cref="HexeTooltipProvider"/>.
    /// </summary>
    /// <param name="tooltipService">The service that manages tooltip instance lifecycle.</param>
    public HexeTooltipProvider(IHexeTooltipService tooltipService)
    {
        _shownContentElementIds = [];
        _tooltipInstances = [];
        _tooltipService = tooltipService;
    }

    /// <inheritdoc/>
    protected override void OnInitialized()
    {
        base.OnInitialized();

        // These subscriptions are undone in Dispose; otherwise the service would keep a reference
        // to this provider and keep raising events into it after disposal.
        _tooltipService.OnTooltipAddRequest += TooltipService_OnTooltipAddRequest;
        _tooltipService.OnTooltipRemoveRequest += TooltipService_OnTooltipRemoveRequest;
    }

    /// <inheritdoc/>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // Runs after the render that emitted the content divs, so each content element exists in
        // the DOM before a popover is attached to it.
        foreach (var tooltipInstance in _tooltipInstances)
        {
            if (_shownContentElementIds.Add(tooltipInstance.ContentElementId))
            {
                var jsonSerializedOptions = JsonSerializer.Serialize(
                    BuildOptions(),
                    HexeJsJsonSerializerOptions.GetTypeInfo<HexePopoverOptions>());

                // Initialize and show go through the same queue, keyed by reference element id,
                // that the removal path uses. The task is not awaited, so render completion does
                // not wait on JavaScript.
                HexeJsInterops.QueueAsync(tooltipInstance.ReferenceElementId, async () =>
                {
                    HexeJsInterops.Popover.Initialize(
                        tooltipInstance.ReferenceElementId,
                        tooltipInstance.ContentElementId,
                        jsonSerializedOptions);

                    await HexeJsInterops.Popover.ShowAsync(tooltipInstance.ReferenceElementId);
                }).AndForget();
            }
        }
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        GC.SuppressFinalize(this);

        _tooltipService.OnTooltipAddRequest -= TooltipService_OnTooltipAddRequest;
        _tooltipService.OnTooltipRemoveRequest -= TooltipService_OnTooltipRemoveRequest;

        // Only instances whose popover was initialized need JavaScript teardown; Remove both
        // checks membership and clears it.
        foreach (var tooltipInstance in _tooltipInstances)
        {
            if (_shownContentElementIds.Remove(tooltipInstance.ContentElementId))
            {
                TearDownAsync(tooltipInstance.ReferenceElementId).AndForget();
            }
        }

        _tooltipInstances.Clear();
    }

    /// <summary>
    /// Disposes the popover through the per-element queue, behind any work still pending for that
    /// element, and then releases the queue.
    /// </summary>
    private static async Task TearDownAsync(string referenceElementId)
    {
        await HexeJsInterops.QueueAsync(referenceElementId, () =>
        {
            HexeJsInterops.Popover.Dispose(referenceElementId);
            return Task.CompletedTask;
        });

        HexeJsInterops.ReleaseQueueWhenIdle(referenceElementId);
    }

    private void TooltipService_OnTooltipAddRequest(HexeTooltipInstance tooltipInstance)
    {
        // The id is assigned here, so the rendered div id and the later Popover.Initialize call
        // use the same value. StateHasChanged renders the div, and OnAfterRenderAsync then shows
        // it.
        tooltipInstance.ContentElementId = ComponentHelper.CreateUniqueId("tlp-content");
        _tooltipInstances.Add(tooltipInstance);

        StateHasChanged();
    }

    /// <summary>
    /// Written as async void because it is an event handler. The catch writes any interop failure
    /// to the console instead of letting it escape the handler.
    /// </summary>
    private async void TooltipService_OnTooltipRemoveRequest(HexeTooltipInstance tooltipInstance)
    {
        try
        {
            // A tooltip removed before its first after-render was never initialized, so it needs
            // no JavaScript hide, and only local state is cleared.
            if (_shownContentElementIds.Contains(tooltipInstance.ContentElementId))
            {
                await HexeJsInterops.QueueAsync(tooltipInstance.ReferenceElementId, async () =>
                {
                    await HexeJsInterops.Popover.HideAsync(tooltipInstance.ReferenceElementId);
                    HexeJsInterops.Popover.Dispose(tooltipInstance.ReferenceElementId);
                });
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
        finally
        {
            // Cleanup runs even when hiding fails, so the instance leaves the list and the shown
            // set, and its div disappears on the next render.
            _shownContentElementIds.Remove(tooltipInstance.ContentElementId);
            HexeJsInterops.ReleaseQueueWhenIdle(tooltipInstance.ReferenceElementId);
            _tooltipInstances.Remove(tooltipInstance);
            StateHasChanged();
        }
    }

    /// <summary>
    /// Every tooltip is placed above its reference element with an offset of 5.
    /// </summary>
    private static HexePopoverOptions BuildOptions() => new()
    {
        Placement = HexePopoverPlacementType.Top,
        Offset = TOOLTIP_OFFSET
    };

    /// <inheritdoc/>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        foreach (var tooltipInstance in _tooltipInstances)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "id", tooltipInstance.ContentElementId);
            __builder.AddAttribute(2, "class", "hexe-tooltip-content");
            __builder.AddAttribute(3, "style", $"z-index:{tooltipInstance.ZIndex};");
            __builder.AddAttribute(4, "role", "tooltip");
            // Keying by content id keeps each div tied to its instance when others are removed
            // from the middle of the list.
            __builder.SetKey(tooltipInstance.ContentElementId);
            __builder.AddContent(5, tooltipInstance.RenderContent);
            __builder.CloseElement();
        }
    }
}
