/*
 * Shows a sidenav whose body is a caller-chosen component and waits for it to close. ShowAsync
 * builds a HexeSidenavInstance, attaches a render fragment that creates the content component,
 * raises OnSidenavAddRequest for a host to display it, then awaits the instance's Result for the
 * close kind. CloseAsync marks an instance closed, optionally lets a render play out, then raises
 * OnSidenavRemoveRequest.
 */
using Telvevan.Components.Sidenavs;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace Telvevan.Components.Services.Sidenav
{
    internal class RenbetiaSidenavService : IHexeSidenavService
    {
        public RenbetiaSidenavService()
        {
        }

        public event SidenavAddRequestEventDelegate OnSidenavAddRequest;
        public event SidenavRemoveRequestEventDelegate OnSidenavRemoveRequest;
        public event SidenavRenderRequestedEventDelegate OnRenderRequest;

        public async Task<RenbetiaSidenavResult<TResult>> ShowAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TSidenavContentComponent, TResult>(RenbetiaSidenavOptions options, Dictionary<string, object> parameters = null)
            where TSidenavContentComponent : HexeSidenavContentComponentBase
        {
            var sidenavInstance = new HexeSidenavInstance<TSidenavContentComponent>(options, this);

            void contentRenderFragment( RenderTreeBuilder builder )
            {
                int counter = 0;

                // Sequence numbers come from a running counter, so the capture's number shifts
                // with the parameter count; SidenavInstance is always added before the caller's
                // parameters.
                builder.OpenComponent<TSidenavContentComponent>(counter++);

                builder.AddAttribute(counter++, "SidenavInstance", sidenavInstance);

                if (parameters is not null)
                {
                    foreach (var parameter in parameters)
                        builder.AddAttribute(counter++, parameter.Key, parameter.Value);
                }

                // ContentInstance is set here once the component is rendered, which lets the
                // result step below call GetResult on it.
                builder.AddComponentReferenceCapture(counter++, (inst) =>
                {
                    sidenavInstance.ContentInstance = (TSidenavContentComponent)inst;
                });

                builder.CloseComponent();
            }

            var contentFragment = RenbetiaRenderOnceWrapComponent.Wrap(contentRenderFragment);

            sidenavInstance.RenderContent = contentFragment;

            OnSidenavAddRequest?.Invoke(sidenavInstance);

            var closeKind = await sidenavInstance.Result;

            var sidenavResult = new RenbetiaSidenavResult<TResult>
            {
                Kind = closeKind
            };

            // Data is read only on a positive close and only if the content implements
            // IHexeSidenavContentWithResult<TResult>; otherwise it stays default(TResult).
            if (closeKind == HexeSidenavResultKind.Positive)
            {
                if (sidenavInstance.ContentInstance is IHexeSidenavContentWithResult<TResult> contentWithResult)
                {
                    sidenavResult.Data = contentWithResult.GetResult();
                }
            }

            return sidenavResult;
        }

        public async Task CloseAsync(HexeSidenavInstance sidenavReference, bool skipAnimation = false)
        {
            // Yield hands the caller an incomplete task before IsOpen changes; without
            // skipAnimation, the closed state is rendered and given 225 ms before removal is
            // requested.
            await Task.Yield();
            sidenavReference.IsOpen = false;

            if (!skipAnimation)
            {
                RequestRender();
                await Task.Delay(225);
            }

            OnSidenavRemoveRequest?.Invoke(sidenavReference);
        }

        public void RequestRender()
        {
            OnRenderRequest?.Invoke();
        }
    }
}
