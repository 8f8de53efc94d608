/*
 * Gives popover code one entry point for both settings. In the browser, each public call goes
 * straight to the JavaScript functions under the PopoverInterops namespace. Elsewhere,
 * ThrowIfNotStubbed runs first, and each call is then recorded in one shared queue tagged with its
 * reference element id, which GetCallLog reads back per id. Per-id show delays, hide delays and
 * hide faults act only once, because ShowAsync and HideAsync remove them as they use them. So the
 * setters must be called before the ShowAsync or HideAsync call they are meant to shape.
 */
#nullable enable annotations

using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;
using Telvevan.Components.Annotations;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
    [HexeInteropBundleType(HexeInteropBundleType.Core)]
    public static partial class Popover
    {
        /// <summary>
        /// The JSImport names are built from this value, so the functions are looked up as
        /// PopoverInterops.initialize, showAsync, hideAsync and dispose in MODULE_NAME.
        /// </summary>
        private const string NAMESPACE = "PopoverInterops";

        private static readonly ConcurrentDictionary<string, TimeSpan> SHOW_DELAYS_BY_REFERENCE_ELEMENT_ID = new();

        private static readonly ConcurrentDictionary<string, TimeSpan> HIDE_DELAYS_BY_REFERENCE_ELEMENT_ID = new();

        /// <summary>
        /// Used as a set: only the presence of a key matters and the byte value is ignored.
        /// </summary>
        private static readonly ConcurrentDictionary<string, byte> HIDE_FAULTS_BY_REFERENCE_ELEMENT_ID = new();

        /// <summary>
        /// All reference ids share this queue and nothing here ever clears it. Entries can be added
        /// from continuations after Task.Delay, which is why the queue is concurrent.
        /// </summary>
        private static readonly ConcurrentQueue<CallLogEntry> CALL_LOG = new();

        /// <summary>
        /// ContentElementId is filled only by Initialize; the Show, Hide and Dispose entries store
        /// null.
        /// </summary>
        internal readonly record struct CallLogEntry(
            string ReferenceElementId,
            CallKind Kind,
            string? ContentElementId);

        [SupportedOSPlatform("browser")]
        private static partial class Native
        {
            [JSImport($"{NAMESPACE}.initialize", MODULE_NAME)]
            public static partial void Initialize(
                [JSMarshalAs<JSType.String>] string referenceElementId,
                [JSMarshalAs<JSType.String>] string contentElementId,
                [JSMarshalAs<JSType.String>] string jsonSerializedOptions);

            [JSImport($"{NAMESPACE}.showAsync", MODULE_NAME)]
            [return: JSMarshalAs<JSType.Promise<JSType.Void>>]
            public static partial Task ShowAsync(
                [JSMarshalAs<JSType.String>] string referenceElementId);

            [JSImport($"{NAMESPACE}.hideAsync", MODULE_NAME)]
            [return: JSMarshalAs<JSType.Promise<JSType.Void>>]
            public static partial Task HideAsync(
                [JSMarshalAs<JSType.String>] string referenceElementId);

            [JSImport($"{NAMESPACE}.dispose", MODULE_NAME)]
            public static partial void Dispose(
                [JSMarshalAs<JSType.String>] string referenceElementId);
        }

        public static void Initialize(
            string referenceElementId,
            string contentElementId,
            string jsonSerializedOptions)
        {
            if (!OperatingSystem.IsBrowser())
            {
                // ThrowIfNotStubbed runs before anything is logged, so if it throws, the call
                // leaves no entry.
                ThrowIfNotStubbed(nameof(Initialize));
                CALL_LOG.Enqueue(new(referenceElementId, CallKind.Initialize, contentElementId));
                return;
            }

            Native.Initialize(referenceElementId, contentElementId, jsonSerializedOptions);
        }

        public static Task ShowAsync(string referenceElementId)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(ShowAsync));

                // For example, after SetShowDelay("ref", 200 ms), the next ShowAsync("ref")
                // returns a task that logs Show after about 200 ms. A second ShowAsync("ref") logs
                // at once, because the delay was removed here.
                if (SHOW_DELAYS_BY_REFERENCE_ELEMENT_ID.TryRemove(
                    referenceElementId,
                    out var showDelay))
                {
                    return ShowAfterDelayAsync(referenceElementId, showDelay);
                }

                CALL_LOG.Enqueue(new(referenceElementId, CallKind.Show, null));
                return Task.CompletedTask;
            }

            return Native.ShowAsync(referenceElementId);
        }

        public static Task HideAsync(string referenceElementId)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(HideAsync));

                // The delay is removed here before any fault check runs. With both a delay and a
                // fault set, the exception surfaces on the returned task once the delay has
                // elapsed.
                if (HIDE_DELAYS_BY_REFERENCE_ELEMENT_ID.TryRemove(
                    referenceElementId,
                    out var hideDelay))
                {
                    return HideAfterDelayAsync(referenceElementId, hideDelay);
                }

                // CompleteHideAsync is not an async method, so with no delay set a pending fault
                // is thrown directly from this call rather than stored on a task.
                return CompleteHideAsync(referenceElementId);
            }

            return Native.HideAsync(referenceElementId);
        }

        public static void Dispose(string referenceElementId)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(Dispose));
                CALL_LOG.Enqueue(new(referenceElementId, CallKind.Dispose, null));
                return;
            }

            Native.Dispose(referenceElementId);
        }

        internal static void SetShowDelay(
            string referenceElementId,
            TimeSpan delay)
        {
            SHOW_DELAYS_BY_REFERENCE_ELEMENT_ID[referenceElementId] = delay;
        }

        internal static void SetHideDelay(
            string referenceElementId,
            TimeSpan delay)
        {
            HIDE_DELAYS_BY_REFERENCE_ELEMENT_ID[referenceElementId] = delay;
        }

        internal static void SetHideFault(string referenceElementId)
        {
            // Setting a fault again before it is used still produces only one exception, since the
            // next hide removes the key.
            HIDE_FAULTS_BY_REFERENCE_ELEMENT_ID[referenceElementId] = default;
        }

        /// <summary>
        /// Returns a snapshot in enqueue order. Calls made later do not change a list that has
        /// already been returned.
        /// </summary>
        internal static IReadOnlyList<CallLogEntry> GetCallLog(string referenceElementId)
        {
            return
            [
                .. CALL_LOG.Where(entry => entry.ReferenceElementId == referenceElementId)
            ];
        }

        private static async Task ShowAfterDelayAsync(
            string referenceElementId,
            TimeSpan delay)
        {
            await Task.Delay(delay);
            CALL_LOG.Enqueue(new(referenceElementId, CallKind.Show, null));
        }

        private static async Task HideAfterDelayAsync(
            string referenceElementId,
            TimeSpan delay)
        {
            await Task.Delay(delay);
            // The Hide entry is written only after the delay. If a fault is pending, the exception
            // thrown here faults this task.
            await CompleteHideAsync(referenceElementId);
        }

        private static Task CompleteHideAsync(string referenceElementId)
        {
            // The entry is logged before the fault check, so a hide that throws still shows up in
            // the call log.
            CALL_LOG.Enqueue(new(referenceElementId, CallKind.Hide, null));

            if (HIDE_FAULTS_BY_REFERENCE_ELEMENT_ID.TryRemove(
                referenceElementId,
                out _))
            {
                throw new InvalidOperationException(
                    $"Simulated hide fault for reference element '{referenceElementId}'.");
            }

            return Task.CompletedTask;
        }
    }
}
