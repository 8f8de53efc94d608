/*
 * Declares the .NET side of JavaScript functions in the "DomInterops" object of the
 * "Telvevan.Components" module, for window and parent sizes, parent direction, SVG text length,
 * scroll locking and pointer capture. Each partial method is given a marshalling body by the
 * JSImport source generator. That module must have been loaded through JSHost.ImportAsync before
 * any of these methods is called.
 */
using System;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;
using Telvevan.Components.Annotations;
using static System.Runtime.InteropServices.JavaScript.JSType;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops {
    
    public static partial class Dom {
        private static partial class Native {
            /// <summary>
            /// The JavaScript side decides how many numbers the returned array holds and in what
            /// order.
            /// </summary>
            [JSImport("DomInterops.getWindowSize", "Telvevan.Components")]
            public static partial int[] GetWindowSize();

            [JSImport("DomInterops.getParentContainerDirection", "Telvevan.Components")]
            public static partial string GetParentContainerDirection([JSMarshalAs<JSType.String>] string? elementId);

            /// <summary>
            /// Passing null for parentLevelsCount sends JavaScript null rather than a number.
            /// </summary>
            [JSImport("DomInterops.getParentWidth", "Telvevan.Components")]
            public static partial int GetParentWidth(
                [JSMarshalAs<JSType.String>] string? elementId,
                [JSMarshalAs<JSType.Boolean>] bool excludePadding,
                [JSMarshalAs<JSType.Number>] int? parentLevelsCount
            );

            [JSImport("DomInterops.getParentHeight", "Telvevan.Components")]
            public static partial int GetParentHeight(
                [JSMarshalAs<JSType.String>] string? elementId,
                [JSMarshalAs<JSType.Boolean>] bool excludePadding,
                [JSMarshalAs<JSType.Number>] int? parentLevelsCount
            );

            /// <summary>
            /// The delegate is handed to JavaScript as a function of two numbers, so each later
            /// call from script runs the .NET listener with two ints.
            /// </summary>
            [JSImport("DomInterops.listenWindowResize", "Telvevan.Components")]
            public static partial void ListenWindowResize([JSMarshalAs<JSType.Function<JSType.Number, JSType.Number>>] Action<int, int> listener);

            /// <summary>
            /// The font size crosses as a whole number, and the measured length comes back as an
            /// int.
            /// </summary>
            [JSImport("DomInterops.getSvgTextLength", "Telvevan.Components")]
            public static partial int GetSvgTextLength(
                [JSMarshalAs<JSType.String>] string? interactableSvgElementId,
                [JSMarshalAs<JSType.String>] string? text,
                [JSMarshalAs<JSType.Number>] int fontSize,
                [JSMarshalAs<JSType.String>] string? fontFamily
            );

            /// <summary>
            /// Takes no arguments; the JavaScript side holds the lock until UnlockScroll is called.
            /// </summary>
            [JSImport("DomInterops.lockScroll", "Telvevan.Components")]
            public static partial void LockScroll();
            
            [JSImport("DomInterops.unlockScroll", "Telvevan.Components")]
            public static partial void UnlockScroll();
            
            [JSImport("DomInterops.setPointerCapture", "Telvevan.Components")]
            public static partial void SetPointerCapture(
                [JSMarshalAs<JSType.String>] string? elementId,
                [JSMarshalAs<JSType.Number>] int pointerId
            );
            
            /// <summary>
            /// Takes the same element id and pointer id pair that SetPointerCapture took.
            /// </summary>
            [JSImport("DomInterops.releasePointerCapture", "Telvevan.Components")]
            public static partial void ReleasePointerCapture(
                [JSMarshalAs<JSType.String>] string? elementId,
                [JSMarshalAs<JSType.Number>] int pointerId
            );
        }
    }
}
