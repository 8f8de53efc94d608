/*
 * Declares browser-only bindings that let .NET code running on WebAssembly call DOM helper
 * functions exported from a JavaScript module. The helpers toggle CSS classes, read window and
 * parent-element dimensions, report a parent container's direction, measure SVG text, subscribe to
 * window resize, and lock or unlock page scrolling. The JSImport source generator writes each
 * partial method body, converting every argument and return value as its JSMarshalAs attribute
 * specifies. Native has no access modifier, so it is private to Dom and only code inside Dom can
 * reach these bindings.
 */
using System;
using Telvevan.Components.Annotations;
using System.Runtime.Versioning;
using System.Text.Json;
using Microsoft.JSInterop;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{

    public static partial class Dom
    {
        static partial class Native
        {
            /// <summary>
            /// Each binding calls an export of the "DomInterops" object in the JS module registered
            /// under the name "Telvevan.Components"; that module must be imported with JSHost before
            /// any of these run, or the call throws.
            /// </summary>
            [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.toggleClass", "Telvevan.Components")]
            [return: System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Void>]
            [SupportedOSPlatform("browser")]
            public static partial void ToggleClass([System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string elementId, [System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Array<System.Runtime.InteropServices.JavaScript.JSType.String>>] string[] @class);
            /// <summary>
            /// Works like ToggleClass, except the target is picked by a selector string rather than
            /// an element id; the class names still cross as a JS array of strings.
            /// </summary>
            [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.toggleClassBySelector", "Telvevan.Components")]
            [return: System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Void>]
            [SupportedOSPlatform("browser")]
            public static partial void ToggleClassBySelector([System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string selector, [System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Array<System.Runtime.InteropServices.JavaScript.JSType.String>>] string[] @class);
            /// <summary>
            /// The JS array of numbers is converted into a new int[]; nothing here checks its
            /// length or the order of its entries, so callers must match whatever layout the JS
            /// export returns.
            /// </summary>
            [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.getWindowSize", "Telvevan.Components")]
            [return: System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Array<System.Runtime.InteropServices.JavaScript.JSType.Number>>]
            [SupportedOSPlatform("browser")]
            public static partial int[] GetWindowSize();
            /// <summary>
            /// Marshaled as JSType.String, so a JS null or undefined result arrives as a null
            /// string; callers should handle that rather than assume a value.
            /// </summary>
            [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.getParentContainerDirection", "Telvevan.Components")]
            [return: System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>]
            [SupportedOSPlatform("browser")]
            public static partial string GetParentContainerDirection([System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string elementId);
            /// <summary>
            /// The JS number result is narrowed to float, so large or very precise pixel values
            /// lose precision. The int parentLevelsCount travels as a JS number, and excludePadding
            /// as a JS boolean.
            /// </summary>
            [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.getParentWidth", "Telvevan.Components")]
            [return: System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>]
            [SupportedOSPlatform("browser")]
            public static partial float GetParentWidth([System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string elementId, [System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Boolean>] bool excludePadding, [System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>] int parentLevelsCount);
            /// <summary>
            /// Shares GetParentWidth's parameter list and marshaling, so a change to one signature
            /// usually needs the same change to the other and to both JS exports.
            /// </summary>
            [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.getParentHeight", "Telvevan.Components")]
            [return: System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>]
            [SupportedOSPlatform("browser")]
            public static partial float GetParentHeight([System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string elementId, [System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Boolean>] bool excludePadding, [System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>] int parentLevelsCount);
            /// <summary>
            /// The listener is typed object and marshaled as JSType.Any, so the compiler accepts
            /// any managed value here. How the JS export stores or invokes it is decided on the JS
            /// side.
            /// </summary>
            [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.listenWindowResize", "Telvevan.Components")]
            [return: System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Void>]
            [SupportedOSPlatform("browser")]
            public static partial void ListenWindowResize([System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Any>] object listener);
            /// <summary>
            /// All four inputs cross as strings, so fontSize must already be in the form the JS
            /// export expects, units included. The measured length comes back narrowed to float.
            /// </summary>
            [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.getSvgTextLength", "Telvevan.Components")]
            [return: System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>]
            [SupportedOSPlatform("browser")]
            public static partial float GetSvgTextLength([System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string interactableSvgElementId, [System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string text, [System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string fontSize, [System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string fontFamily);
            /// <summary>
            /// Takes no arguments and returns nothing, so any lock state lives on the JS side.
            /// Callers should pair each LockScroll with an UnlockScroll, for example in a dispose
            /// path.
            /// </summary>
            [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.lockScroll", "Telvevan.Components")]
            [return: System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Void>]
            [SupportedOSPlatform("browser")]
            public static partial void LockScroll();
            /// <summary>
            /// Counterpart of LockScroll; because neither call reports state back to .NET, callers
            /// have to track for themselves whether a lock is in place.
            /// </summary>
            [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.unlockScroll", "Telvevan.Components")]
            [return: System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Void>]
            [SupportedOSPlatform("browser")]
            public static partial void UnlockScroll();
        }
    }

}
