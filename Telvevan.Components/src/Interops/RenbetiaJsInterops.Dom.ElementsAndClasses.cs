/*
 * Declares browser-only bindings that let the Dom helpers call functions in a JavaScript module
 * for scrolling, visibility and overflow checks, focus, printing, fading out elements and changing
 * CSS classes. Each method is a JSImport whose generated body forwards its arguments to the
 * function named by NAMESPACE_PREFIX plus ".Dom." plus a name inside MODULE, so that module must
 * already be imported through JSHost before any of these calls. Native is private, so only members
 * of Dom can reach these bindings, and the browser platform attribute makes the platform analyzer
 * flag calls from code not guarded for the browser.
 */
using Microsoft.JSInterop;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;

using Telvevan.Components.Annotations;

namespace Telvevan.Components.Interops;

public static partial class RenbetiaJsInterops
{
    [RenbetiaInteropBundleType(RenbetiaInteropBundleType.Core)]
    public static partial class Dom
    {
        [SupportedOSPlatform("browser")]
        private static partial class Native
        {
            /// <summary>
            /// The nullable double and bool are marshalled as JS number and boolean, so a null
            /// argument arrives in JavaScript as null rather than as zero or false.
            /// </summary>
            [JSImport($@"{NAMESPACE_PREFIX}.Dom.scrollBy", MODULE)]
            internal static partial void ScrollBy(
                [JSMarshalAs<JSType.Number>] double? offset,
                string? scrollableElementId,
                [JSMarshalAs<JSType.Boolean>] bool? isVertical,
                string? behavior);

            [JSImport($@"{NAMESPACE_PREFIX}.Dom.isElementOverflowing", MODULE)]
            [return: JSMarshalAs<JSType.Boolean>]
            internal static partial bool IsElementOverflowing(string? elementId);

            [JSImport($@"{NAMESPACE_PREFIX}.Dom.getFirstVisibleElementId", MODULE)]
            [return: JSMarshalAs<JSType.String>]
            internal static partial string? GetFirstVisibleElementId(string? containerElementId, string? checkVisibilityElementId);

            [JSImport($@"{NAMESPACE_PREFIX}.Dom.isElementVisible", MODULE)]
            [return: JSMarshalAs<JSType.Boolean>]
            internal static partial bool IsElementVisible(string? elementId, string? containerElementId);

            [JSImport($@"{NAMESPACE_PREFIX}.Dom.setFocusOnFirstFocusableElement", MODULE)]
            [return: JSMarshalAs<JSType.Number>]
            internal static partial int SetFocusOnFirstFocusableElement(string containerElementId);

            [JSImport($@"{NAMESPACE_PREFIX}.Dom.printHtmlElement", MODULE)]
            internal static partial void PrintHtmlElement(string elementId, string? documentTitle);

            /// <summary>
            /// The long duration is sent as a JS number, which is a double, so magnitudes above
            /// 2^53 cannot be passed exactly.
            /// </summary>
            [JSImport($@"{NAMESPACE_PREFIX}.Dom.fadeOutAndRemoveElement", MODULE)]
            internal static partial void FadeOutAndRemoveElement(string elementId, [JSMarshalAs<JSType.Number>] long transitionDuration);

            [JSImport($@"{NAMESPACE_PREFIX}.Dom.addClass", MODULE)]
            internal static partial void AddClass(string elementId, string @class);

            [JSImport($@"{NAMESPACE_PREFIX}.Dom.addClassBySelector", MODULE)]
            internal static partial void AddClassBySelector(string selector, string @class);

            [JSImport($@"{NAMESPACE_PREFIX}.Dom.removeClass", MODULE)]
            internal static partial void RemoveClass(string elementId, string @class);

            [JSImport($@"{NAMESPACE_PREFIX}.Dom.removeClassBySelector", MODULE)]
            internal static partial void RemoveClassBySelector(string selector, string @class);

            [JSImport($@"{NAMESPACE_PREFIX}.Dom.toggleClass", MODULE)]
            internal static partial void ToggleClass(string elementId, string @class);

            [JSImport($@"{NAMESPACE_PREFIX}.Dom.toggleClassBySelector", MODULE)]
            internal static partial void ToggleClassBySelector(string selector, string @class);
        }
    }
}
