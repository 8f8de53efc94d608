/*
 * Hosts popovers requested through the popover service. An add request gives the instance a
 * content id and a rented z-index lease, then re-renders. After each render, any instance not yet
 * initialized is set up and shown in JS, queued under its reference id. A remove request hides and
 * disposes the JS popover if it was set up, releases the queue, returns the lease and drops the
 * instance. _shownContentElementIds ties these steps together so each instance is initialized at
 * most once and torn down only if it was initialized.
 */
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Interops;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Popovers;

public partial class HexePopoverProvider : ComponentBase, IDisposable
{
    /// <summary>
    /// Content ids whose JS initialization has been queued. OnAfterRenderAsync adds to it, and
    /// removal and Dispose check it before any JS teardown.
    /// </summary>
    private readonly HashSet<string> _shownContentElementIds = new();
    /// <summary>
    /// List order is add order and therefore render order; each lease stays paired with its
    /// instance until removal returns it.
    /// </summary>
    private readonly List<(Services.Overlap.ZIndexLease Lease, HexePopoverInstance Instance)> _popoverInstances = new();

    private readonly Services.HexeOverlapService _overlapService;
    private readonly Services.Popover.IHexePopoverService _popoverService;

    public HexePopoverProvider(
        Services.HexeOverlapService overlapService,
        Services.Popover.IHexePopoverService popoverService)
    {
        _overlapService = overlapService;
        _popoverService = popoverService;
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        _popoverService.OnPopoverAddRequest    += PopoverService_OnPopoverAddRequest;
        _popoverService.OnPopoverRemoveRequest += PopoverService_OnPopoverRemoveRequest;
        // HexePopover raises a render request after changing a shown instance's content or class,
        // and that maps straight to a re-render here.
        _popoverService.OnRenderRequest        += StateHasChanged;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        _popoverService.OnPopoverAddRequest    -= PopoverService_OnPopoverAddRequest;
        _popoverService.OnPopoverRemoveRequest -= PopoverService_OnPopoverRemoveRequest;
        _popoverService.OnRenderRequest        -= StateHasChanged;

        // Every lease is released, but JS teardown runs only for instances that were initialized.
        foreach (var (lease, popoverInstance) in _popoverInstances)
        {
            _overlapService.ReleaseZIndex(lease);
            if (_shownContentElementIds.Remove(popoverInstance.ContentElementId))
                TearDownAsync(popoverInstance.ReferenceElementId).AndForget();
        }

        _popoverInstances.Clear();
    }

    /// <summary>
    /// Disposal goes through the same per-reference-id queue used for show and hide, after which
    /// that queue is released once idle.
    /// </summary>
    private static async Task TearDownAsync(string referenceElementId) {
        await HexeJsInterops.QueueAsync(referenceElementId, () => {
            HexeJsInterops.Popover.Dispose(referenceElementId);
            return Task.CompletedTask;
        });
        HexeJsInterops.ReleaseQueueWhenIdle(referenceElementId);
    }

    private void PopoverService_OnPopoverAddRequest(HexePopoverInstance popoverInstance)
    {
        // The id is assigned before the first render, so the rendered content div and the later
        // Initialize call use the same id.
        popoverInstance.ContentElementId = ComponentHelper.CreateUniqueId("pop-content");
        _popoverInstances.Add((_overlapService.RentZIndex(), popoverInstance));
        StateHasChanged();
    }

    /// <summary>
    /// As an event handler this cannot be awaited by the service. Failures in the JS calls are
    /// logged, and the finally block still returns the lease, drops the instance and re-renders.
    /// </summary>
    private async void PopoverService_OnPopoverRemoveRequest(HexePopoverInstance popoverInstance)
    {
        var contentElementId = popoverInstance.ContentElementId;
        try
        {
            // An instance removed before its first after-render was never initialized, so JS hide
            // and dispose are skipped for it.
            if (_shownContentElementIds.Contains(contentElementId))
            {
                await HexeJsInterops.QueueAsync(popoverInstance.ReferenceElementId, async () =>
                {
                    await HexeJsInterops.Popover.HideAsync(popoverInstance.ReferenceElementId);
                    HexeJsInterops.Popover.Dispose(popoverInstance.ReferenceElementId);
                });
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
        finally
        {
            _shownContentElementIds.Remove(contentElementId);
            HexeJsInterops.ReleaseQueueWhenIdle(popoverInstance.ReferenceElementId);
            // Matches by object identity and removes only the first match.
            for (var i = 0; i < _popoverInstances.Count; i++)
            {
                if (ReferenceEquals(_popoverInstances[i].Instance, popoverInstance))
                {
                    _overlapService.ReleaseZIndex(_popoverInstances[i].Lease);
                    _popoverInstances.RemoveAt(i);
                    break;
                }
            }

            StateHasChanged();
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        foreach (var lease in _popoverInstances)
        {
            var popoverInstance = lease.Instance;
            // Add returns false for ids already present. On a second render the same instance is
            // therefore skipped, and only newly added instances are initialized.
            if (_shownContentElementIds.Add(popoverInstance.ContentElementId))
            {
                HexePopoverOptions? options = null;
                // With SameWidthAsReference false and no Placement, options stay null, so null is
                // passed instead of JSON.
                if (popoverInstance.SameWidthAsReference || popoverInstance.Placement.HasValue)
                {
                    options = new HexePopoverOptions
                    {
                        SameWidthAsReference = popoverInstance.SameWidthAsReference,
                        Placement            = popoverInstance.Placement,
                    };
                }

                var jsonSerializedOptions = options is null
                    ? null
                    : System.Text.Json.JsonSerializer.Serialize(options, Shared.HexeJsJsonSerializerOptions.GetTypeInfo<HexePopoverOptions>());

                // Not awaited. Initialize then ShowAsync run in order inside the queue for this
                // reference id.
                HexeJsInterops.QueueAsync(popoverInstance.ReferenceElementId, async () =>
                {
                    HexeJsInterops.Popover.Initialize(
                        popoverInstance.ReferenceElementId,
                        popoverInstance.ContentElementId,
                        jsonSerializedOptions);
                    await HexeJsInterops.Popover.ShowAsync(popoverInstance.ReferenceElementId);
                }).AndForget();
            }
        }
    }
}
