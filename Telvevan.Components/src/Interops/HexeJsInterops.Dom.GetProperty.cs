/*
 * Declares typed C# bindings to two browser-side JavaScript functions that read a property from a
 * DOM element, found either by element id or by CSS selector. Each JavaScript function is imported
 * several times under different C# return types, so the same call can give back a string, bool,
 * int, long or double. The marshaller converts the JavaScript result to whichever type the caller
 * picks. Every binding is nullable, so a null or undefined property comes back as null. The
 * bindings run only on the browser platform, and the "Telvevan.Components" JavaScript module must
 * already be loaded through JSHost.ImportAsync before any call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;
using System.Text.Json;

using Telvevan.Components.Annotations;

namespace Telvevan.Components.Interops;

[SuppressMessage(
    "Style", "IDE1006:Diese Regel benötigt die Benennung",
    Justification = "Generated"
)]
public static partial class HexeJsInterops
{
    public static partial class Dom
    {
        [SupportedOSPlatform("browser")]
        private static partial class Native
        {
            /// <summary>
            /// The element is looked up by its id, and the property's value comes back as a string.
            /// </summary>
            [JSImport("DomInterops.getPropertyValue", "Telvevan.Components")]
            public static partial string? GetPropertyStringValue(
                [JSMarshalAs<JSType.String>] string elementId,
                [JSMarshalAs<JSType.String>] string propertyName
            );

            /// <summary>
            /// Same JavaScript function as above; only the declared return type differs, so the
            /// result is marshalled as a bool.
            /// </summary>
            [JSImport("DomInterops.getPropertyValue", "Telvevan.Components")]
            public static partial bool? GetPropertyBoolValue(
                [JSMarshalAs<JSType.String>] string elementId,
                [JSMarshalAs<JSType.String>] string propertyName
            );

            /// <summary>
            /// The JavaScript number result is marshalled to a nullable int.
            /// </summary>
            [JSImport("DomInterops.getPropertyValue", "Telvevan.Components")]
            public static partial int? GetPropertyIntValue(
                [JSMarshalAs<JSType.String>] string elementId,
                [JSMarshalAs<JSType.String>] string propertyName
            );

            /// <summary>
            /// BigInt marshalling means the JavaScript side must return a BigInt for the value to
            /// reach C# as a long.
            /// </summary>
            [JSImport("DomInterops.getPropertyValue", "Telvevan.Components")]
            [return: JSMarshalAs<JSType.BigInt>]
            public static partial long? GetPropertyLongValue(
                [JSMarshalAs<JSType.String>] string elementId,
                [JSMarshalAs<JSType.String>] string propertyName
            );

            /// <summary>
            /// The JavaScript number result is kept as a double, with no narrowing.
            /// </summary>
            [JSImport("DomInterops.getPropertyValue", "Telvevan.Components")]
            public static partial double? GetPropertyDoubleValue(
                [JSMarshalAs<JSType.String>] string elementId,
                [JSMarshalAs<JSType.String>] string propertyName
            );



            /// <summary>
            /// The element is found through a CSS selector instead of an id, and the result comes
            /// back as a string.
            /// </summary>
            [JSImport("DomInterops.getPropertyValueBySelector", "Telvevan.Components")]
            public static partial string? GetPropertyStringValueBySelector(
                [JSMarshalAs<JSType.String>] string selector,
                [JSMarshalAs<JSType.String>] string propertyName
            );

            /// <summary>
            /// Selector-based lookup whose result is marshalled as a bool.
            /// </summary>
            [JSImport("DomInterops.getPropertyValueBySelector", "Telvevan.Components")]
            public static partial bool? GetPropertyBoolValueBySelector(
                [JSMarshalAs<JSType.String>] string selector,
                [JSMarshalAs<JSType.String>] string propertyName
            );

            /// <summary>
            /// Selector-based lookup whose number result is marshalled to an int.
            /// </summary>
            [JSImport("DomInterops.getPropertyValueBySelector", "Telvevan.Components")]
            public static partial int? GetPropertyIntValueBySelector(
                [JSMarshalAs<JSType.String>] string selector,
                [JSMarshalAs<JSType.String>] string propertyName
            );
        }
    }
}
