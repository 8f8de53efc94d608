using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Helpers {
    /// <summary>
    /// Each wrapper binds the delegate to an IHandleEvent target, so Blazor routes the event
    /// through that target and not the component that owns the markup.
    /// </summary>
    public static class EventHelper {
        #region API
        /// <summary>
        /// Adapts a callback into a handler that executes outside the component's synchronization context, preventing re-renders.
        /// 
        /// Useful for scenarios where event callbacks do not need to update the UI, such as
        /// drag event handlers or other UI interactions that don't change component state.
        /// 
        /// This utility helps avoid unnecessary render cycles while processing component events.
        /// </summary>
        /// <param name="callback">
        /// The callback to run outside the renderer's synchronization context.
        /// </param>
        /// <returns>
        /// An <see cref="Action"/> delegate that can be passed to component parameters without triggering re-renders.
        /// </returns>
        public static Action AsNonRenderingEventHandler(Action callback)
             => new SyncReceiver(callback).Invoke;

        /// <summary>
        /// Adapts a callback to non-rendering event handler context.
        /// </summary>
        /// <param name="callback">The callback to execute outside synchronization context.</param>
        /// <returns>An Action that can be passed to component parameters without being part of the render batch.</returns>
        public static Action<TValue> AsNonRenderingEventHandler<TValue>(Action<TValue> callback)
            => new SyncReceiver<TValue>(callback).Invoke;

        /// <summary>
        /// Adapts an asynchronous callback into a handler that executes outside the component's synchronization context, preventing re-renders.
        /// 
        /// This method is particularly useful for scenarios where an asynchronous operation does not need
        /// to update the UI e.g., drag event handlers or other UI interactions that don't change component state.
        /// 
        /// By using this method, you can avoid triggering unnecessary render cycles while still processing
        /// component events appropriately.
        /// </summary>
        /// <param name="callback">The asynchronous callback to run outside the renderer's synchronization context.</param>
        /// <returns>A delegate that can be passed to component parameters without issues of re-renders.</returns>
        public static Func<Task> AsNonRenderingEventHandler(Func<Task> callback)
            => new AsyncTaskReceiver(callback).InvokeAsync;

        /// <summary>
        /// Invokes a function and allows events to be observed outside the renderer synchronization context.
        /// </summary>
        /// <param name="callback">The callback to run outside the renderer's synchronization context.</param>
        /// <returns>A delegate that can be passed to component parameters without triggering UI update.</returns>
        public static Func<TValue, Task> AsNonRenderingEventHandler<TValue>(Func<TValue, Task> callback)
            => new AsyncTaskReceiver<TValue>(callback).InvokeAsync;

        #endregion

        /// <summary>
        /// The receivers are what makes handlers non-rendering: the returned delegate's target is
        /// the receiver, not the component.
        /// </summary>
        private record SyncReceiver(Action callback) : ReceiverBase {
            public void Invoke()
                => callback();
        }
        private record SyncReceiver<T>(Action<T> Callback) : ReceiverBase {
            public void Invoke(T arg)
                => Callback(arg);
        }
        private record AsyncTaskReceiver(Func<Task> Callback) : ReceiverBase {
            public Task InvokeAsync()
                => Callback();
        }
        private record AsyncTaskReceiver<T>(Func<T, Task> Callback) : ReceiverBase {
            public Task InvokeAsync(T arg)
                => Callback(arg);
        }
        /// <summary>
        /// Runs the callback without calling StateHasChanged afterwards, which the default
        /// component handler would do.
        /// </summary>
        private record ReceiverBase : IHandleEvent {
            /// <summary>
            /// Invokes the event callback directly, so the owning component is not re-rendered afterwards.
            /// </summary>
            public Task HandleEventAsync(EventCallbackWorkItem item, object arg)
                => item.InvokeAsync(arg);
        }
    }
}
