/*
 * Static entry points exported to JavaScript through JSExport, grouped by feature into nested
 * partial classes. Each receives a component or service passed as JSType.Any, which must be a
 * managed object; it casts that object to the interface or class for its feature and forwards the
 * arguments, converting them where the JavaScript shape differs: a double to decimal, two parallel
 * arrays to structs, two numbers to a window size, an int to a mouse-button enum. A cast throws
 * InvalidCastException if the object lacks the expected type. ReceiveChunkAsync and OnHotKeysAsync
 * return Tasks to JavaScript; the datatable resize entry hands its Task to AndForget instead.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices.JavaScript;
using Telvevan.Components.Datatable;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.InteractableSvg;
using Telvevan.Components.Interops;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;

namespace Telvevan.Components;

#pragma warning disable IDE0060 // Remove unused parameter
public static partial class DotnetInterops
{
    public static partial class Common
    {
        /// <summary>
        /// JavaScript numbers arrive as double; the explicit decimal cast throws OverflowException
        /// for NaN, infinity or magnitudes beyond decimal's range, and otherwise passes values such
        /// as 120.5 on as 120.5m.
        /// </summary>
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnScroll([JSMarshalAs<JSType.Any>] object component, [JSMarshalAs<JSType.Number>] double scrollTop)
        {
            ((IOnScrollListenerComponent)component).OnScroll((decimal)scrollTop);
        }

        /// <summary>
        /// The mouse enter, mouse leave, wheel, blur and focus entries carry no event data; each
        /// only casts to its own listener interface and calls that interface's single method.
        /// </summary>
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnMouseEnter([JSMarshalAs<JSType.Any>] object component)
        {
            ((IOnMouseEnterListenerComponent)component).OnMouseEnter();
        }

        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnMouseLeave([JSMarshalAs<JSType.Any>] object component)
        {
            ((IOnMouseLeaveListenerComponent)component).OnMouseLeave();
        }

        /// <summary>
        /// Only signals a wheel event; no delta or direction reaches the component.
        /// </summary>
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnWheel([JSMarshalAs<JSType.Any>] object component)
        {
            ((IOnWheelListenerComponent)component).OnWheel();
        }

        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnBlur([JSMarshalAs<JSType.Any>] object component)
        {
            ((IOnBlurListenerComponent)component).OnBlur();
        }

        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnFocus([JSMarshalAs<JSType.Any>] object component)
        {
            ((IOnFocusListenerComponent)component).OnFocus();
        }

        /// <summary>
        /// The content string is forwarded as received, with no trimming or null check.
        /// </summary>
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnContentChanged([JSMarshalAs<JSType.Any>] object component, [JSMarshalAs<JSType.String>] string content)
        {
            ((IOnContentChangedListenerComponent)component).OnContentChanged(content);
        }
    }

    internal static partial class Datatable
    {
        /// <summary>
        /// Declared void for JavaScript, so the Task from the component goes to AndForget instead
        /// of being returned; JavaScript cannot wait for the resize work to finish.
        /// </summary>
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnResize([JSMarshalAs<JSType.Any>] object component)
        {
            ((IDatatableInterops)component).OnResize().AndForget();
        }

        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnHeaderColumnsResize(
            [JSMarshalAs<JSType.Any>] object component,
            [JSMarshalAs<JSType.Array<JSType.Number>>] int[] columnIds,
            [JSMarshalAs<JSType.Array<JSType.Number>>] int[] columnWidths)
        {
            // Zip pairs entries by index and stops at the shorter array, so unmatched trailing ids
            // or widths are dropped; e.g. ids [3, 5] with widths [120] produce one entry, column 3
            // at width 120.
            var args = columnIds
                .Zip(
                    columnWidths,
                    (columnId, columnWidth) => new IDatatableInterops.DatatableInteropColumnResizeData
                    {
                        ColumnId = columnId,
                        Width = columnWidth
                    })
                .ToArray();
            ((IDatatableInterops)component).OnHeaderColumnsResize(args);
        }

        /// <summary>
        /// Passes the clicked column id through as the integer JavaScript sent.
        /// </summary>
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnHeaderColumnClick(
            [JSMarshalAs<JSType.Any>] object component,
            [JSMarshalAs<JSType.Number>] int columnId)
        {
            ((IDatatableInterops)component).OnHeaderColumnClick(columnId);
        }
    }

    internal static partial class DataTransfer
    {
        /// <summary>
        /// The Task is exposed to JavaScript as a promise, so the caller can wait for each chunk to
        /// be written before sending more.
        /// </summary>
        [JSExport]
        public static async Task ReceiveChunkAsync([JSMarshalAs<JSType.Any>] object dataTransferHelper, [JSMarshalAs<JSType.Array<JSType.Number>>] byte[] chunk)
        {
            await ((DataTransferHelper)dataTransferHelper).WriteChunkAsync(chunk);
        }

        /// <summary>
        /// Void, unlike ReceiveChunkAsync; the blob URL string is passed on unchanged.
        /// </summary>
        [JSExport]
        public static void Complete([JSMarshalAs<JSType.Any>] object dataTransferHelper, [JSMarshalAs<JSType.String>] string blobUrl)
        {
            ((DataTransferHelper)dataTransferHelper).Complete(blobUrl);
        }
    }

    internal static partial class HotKeysService
    {
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static Task OnHotKeysAsync(
            [JSMarshalAs<JSType.Any>] object service,
            [JSMarshalAs<JSType.String>] string keys)
        {
            // Returns the service's Task without awaiting it, so the promise JavaScript receives
            // settles when the service's handling does.
            return ((HexeHotKeysService)service).OnHotKeysAsync(keys);
        }
    }

    internal static partial class InteractableSvg
    {
        /// <summary>
        /// Every SVG entry casts to the class HexeInteractableSvgComponentBase rather than an
        /// interface; coordinates arrive as float and are passed on unconverted.
        /// </summary>
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnMouseMove(
            [JSMarshalAs<JSType.Any>] object component,
            [JSMarshalAs<JSType.Number>] float x,
            [JSMarshalAs<JSType.Number>] float y)
        {
            ((HexeInteractableSvgComponentBase)component).InvokeOnMouseMove(x, y);
        }

        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnMouseLeave([JSMarshalAs<JSType.Any>] object component)
        {
            ((HexeInteractableSvgComponentBase)component).InvokeOnMouseLeave();
        }

        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnMouseDown(
            [JSMarshalAs<JSType.Any>] object component,
            [JSMarshalAs<JSType.Number>] float x,
            [JSMarshalAs<JSType.Number>] float y)
        {
            ((HexeInteractableSvgComponentBase)component).InvokeOnMouseDown(x, y);
        }

        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnMouseUp(
            [JSMarshalAs<JSType.Any>] object component,
            [JSMarshalAs<JSType.Number>] float x,
            [JSMarshalAs<JSType.Number>] float y)
        {
            ((HexeInteractableSvgComponentBase)component).InvokeOnMouseUp(x, y);
        }

        /// <summary>
        /// The button number is cast to MouseButtonType without a range check, so a value with no
        /// matching member passes through as that raw number.
        /// </summary>
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnClick(
            [JSMarshalAs<JSType.Any>] object component,
            [JSMarshalAs<JSType.Number>] float x,
            [JSMarshalAs<JSType.Number>] float y,
            [JSMarshalAs<JSType.Number>] int button)
        {
            ((HexeInteractableSvgComponentBase)component).InvokeOnClick(x, y, (MouseButtonType)button);
        }

        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnContextMenu(
            [JSMarshalAs<JSType.Any>] object component,
            [JSMarshalAs<JSType.Number>] float x,
            [JSMarshalAs<JSType.Number>] float y)
        {
            ((HexeInteractableSvgComponentBase)component).InvokeOnContextMenu(x, y);
        }

        /// <summary>
        /// Carries no dimensions, only the fact that the parent resized.
        /// </summary>
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnParentResize([JSMarshalAs<JSType.Any>] object component)
        {
            ((HexeInteractableSvgComponentBase)component).InvokeOnParentElementResize();
        }
    }

    internal static partial class Sortable
    {
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnEnd(
            [JSMarshalAs<JSType.Any>] object component,
            [JSMarshalAs<JSType.Number>] int from,
            [JSMarshalAs<JSType.Number>] int to,
            [JSMarshalAs<JSType.String>] string parentFrom,
            [JSMarshalAs<JSType.String>] string parentTo)
        {
            ((ISortableOnEndListenerComponent)component).OnSortableEnd(@from, to, parentFrom, parentTo);
        }
    }

    internal static partial class WindowService
    {
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnWindowResize(
            [JSMarshalAs<JSType.Any>] object service,
            [JSMarshalAs<JSType.Number>] int width,
            [JSMarshalAs<JSType.Number>] int height)
        {
            // The two numbers are wrapped in a RenbetiaWindowSize before forwarding, e.g. 1280 and
            // 720 give Width 1280 and Height 720.
            RenbetiaWindowSize windowSize = new()
            {
                Width = width,
                Height = height,
            };
            ((HexeWindowService)service).OnWindowResize(windowSize);
        }
    }

    internal static partial class Toast
    {
        /// <summary>
        /// Toast entries cast to separate listener interfaces for action click and dismiss, so a
        /// component may implement either or both.
        /// </summary>
        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnActionClick([JSMarshalAs<JSType.Any>] object component)
        {
            ((IOnActionClickListenerComponent)component).OnActionClick();
        }

        [JSExport]
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static void OnDismiss([JSMarshalAs<JSType.Any>] object component)
        {
            ((IOnDismissListenerComponent)component).OnDismiss();
        }
    }
}
#pragma warning restore IDE0060 // Remove unused parameter
