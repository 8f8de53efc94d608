/*
 * Relays popover requests as events: Show raises OnPopoverAddRequest, Hide raises
 * OnPopoverRemoveRequest and RequestRender raises OnRenderRequest, each passing the instance
 * unchanged. The service holds no state of its own, so with no subscriber attached any call does
 * nothing.
 */
using Telvevan.Components.Popovers;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Services.Popover
{
    internal sealed class RenbetiaPopoverService : IHexePopoverService
    {
        public event PopoverAddRequestEventDelegate OnPopoverAddRequest;
        public event PopoverRemoveRequestEventDelegate OnPopoverRemoveRequest;
        public event PopoverRenderRequestedEventDelegate OnRenderRequest;

        public void Show(HexePopoverInstance popoverInstance)
        {
            OnPopoverAddRequest?.Invoke(popoverInstance);
        }

        public void Hide(HexePopoverInstance popoverInstance)
        {
            OnPopoverRemoveRequest?.Invoke(popoverInstance);
        }

        public void RequestRender()
        {
            OnRenderRequest?.Invoke();
        }
    }
}
