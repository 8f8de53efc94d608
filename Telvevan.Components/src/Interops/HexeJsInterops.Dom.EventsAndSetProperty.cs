/*
 * Declares browser-only bindings that forward DOM calls, each keyed by an element id, to
 * JavaScript functions under DomInterops in the Telvevan.Components module. They cover adding and
 * removing event listeners and writing a property value. All five SetPropertyValue overloads
 * target one JavaScript function and differ only in how the value is marshalled.
 */
using Telvevan.Components.Annotations;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
    public static partial class Dom
    {
        [SupportedOSPlatform("browser")]
        private static partial class Native
        {
            /// <summary>
            /// The listener is marshalled as JSType.Any, and stopPropagation is false when the
            /// caller omits it.
            /// </summary>
            [JSImport("DomInterops.registerEventListener", "Telvevan.Components")]
            public static partial void RegisterEventListener(
                string elementId,
                [JSMarshalAs<JSType.Any>] object? listener,
                string? @event,
                [JSMarshalAs<JSType.Boolean>] bool stopPropagation = false);

            /// <summary>
            /// Takes only the element id and event name, with no listener argument.
            /// </summary>
            [JSImport("DomInterops.unregisterEventListener", "Telvevan.Components")]
            public static partial void UnregisterEventListener(
                string elementId,
                string @event);

            [JSImport("DomInterops.setPropertyValue", "Telvevan.Components")]
            public static partial void SetPropertyValue(
                string elementId,
                string propertyName,
                string? value);

            [JSImport("DomInterops.setPropertyValue", "Telvevan.Components")]
            public static partial void SetPropertyValue(
                string elementId,
                string propertyName,
                bool? value);

            [JSImport("DomInterops.setPropertyValue", "Telvevan.Components")]
            public static partial void SetPropertyValue(
                string elementId,
                string propertyName,
                int? value);

            /// <summary>
            /// The long is marshalled as a JavaScript BigInt rather than a Number.
            /// </summary>
            [JSImport("DomInterops.setPropertyValue", "Telvevan.Components")]
            public static partial void SetPropertyValue(
                string elementId,
                string propertyName,
                [JSMarshalAs<JSType.BigInt>] long? value);

            /// <summary>
            /// The double is marshalled explicitly as a JavaScript Number.
            /// </summary>
            [JSImport("DomInterops.setPropertyValue", "Telvevan.Components")]
            public static partial void SetPropertyValue(
                string elementId,
                string propertyName,
                [JSMarshalAs<JSType.Number>] double? value);
        }
    }
}
