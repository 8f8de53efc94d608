/*
 * Declares browser-only bindings, generated by the JSImport source generator, to functions under
 * DomInterops in the JS module named "Telvevan.Components". That module has to be loaded through
 * JSHost.ImportAsync before any of these methods is called. Two bindings point at the same JS
 * function and differ only in how its result is marshalled.
 */
using Telvevan.Components.Annotations;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.JavaScript;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
    /// <summary>
    /// Contains core JavaScript interop methods to be loaded at the start of the app for all application types.
    /// </summary>
    public static partial class Dom
    {
        /// <summary>
        /// JS interops via native source-generated marshalling.
        /// </summary>
        [SupportedOSPlatform("browser")]
        private static partial class Native
        {
            /// <summary>
            /// The result is marshalled from a JS BigInt into a nullable long, so a missing value
            /// can come back as null.
            /// </summary>
            [JSImport("DomInterops.getPropertyValueBySelector", "Telvevan.Components")]
            [return: JSMarshalAs<JSType.BigInt>]
            public static partial long? GetPropertyLongValueBySelector(
                [JSMarshalAs<JSType.String>] string selector,
                [JSMarshalAs<JSType.String>] string propertyName);

            /// <summary>
            /// This binding calls the same JS function as the one above, but with the default
            /// Number marshalling into a nullable double. Use it for fractional property values.
            /// </summary>
            [JSImport("DomInterops.getPropertyValueBySelector", "Telvevan.Components")]
            public static partial double? GetPropertyDoubleValueBySelector(
                [JSMarshalAs<JSType.String>] string selector,
                [JSMarshalAs<JSType.String>] string propertyName);

            /// <summary>
            /// Returns the element's available full height as an int.
            /// </summary>
            [JSImport("DomInterops.getElementAvailableFullHeight", "Telvevan.Components")]
            public static partial int GetElementAvailableFullHeight(
                [JSMarshalAs<JSType.String>] string elementId);

            /// <summary>
            /// C# fills in preventScroll=false at the call site, so the JS function always receives
            /// an explicit boolean.
            /// </summary>
            [JSImport("DomInterops.focus", "Telvevan.Components")]
            public static partial void Focus(
                [JSMarshalAs<JSType.String>] string elementId,
                [JSMarshalAs<JSType.Boolean>] bool preventScroll = false);

            /// <summary>
            /// An omitted scrollableElementId is passed to JS as null. The behavior and offset
            /// defaults are likewise supplied by C# at each call site.
            /// </summary>
            [JSImport("DomInterops.scrollToElement", "Telvevan.Components")]
            public static partial void ScrollToElement(
                [JSMarshalAs<JSType.String>] string elementId,
                [JSMarshalAs<JSType.String>] string? scrollableElementId = null,
                [JSMarshalAs<JSType.Boolean>] bool isVertical = false,
                [JSMarshalAs<JSType.String>] string? behavior = "auto",
                [JSMarshalAs<JSType.Number>] int offset = 0);

            /// <summary>
            /// Takes the same arguments as ScrollToElement, without the offset.
            /// </summary>
            [JSImport("DomInterops.scrollToElementWhenHidden", "Telvevan.Components")]
            public static partial void ScrollToElementWhenHidden(
                [JSMarshalAs<JSType.String>] string elementId,
                [JSMarshalAs<JSType.String>] string? scrollableElementId = null,
                [JSMarshalAs<JSType.Boolean>] bool isVertical = false,
                [JSMarshalAs<JSType.String>] string? behavior = "auto");

            /// <summary>
            /// Here the offset comes first and scrollableElementId is required.
            /// </summary>
            [JSImport("DomInterops.scrollBy", "Telvevan.Components")]
            public static partial void ScrollBy(
                [JSMarshalAs<JSType.Number>] int offset,
                [JSMarshalAs<JSType.String>] string scrollableElementId,
                [JSMarshalAs<JSType.Boolean>] bool isVertical = false,
                [JSMarshalAs<JSType.String>] string? behavior = "auto");

            /// <summary>
            /// Takes an element id and returns the JS result as a bool.
            /// </summary>
            [JSImport("DomInterops.isElementOverflowing", "Telvevan.Components")]
            public static partial bool IsElementOverflowing(
                [JSMarshalAs<JSType.String>] string elementId);
        }
    }
}
