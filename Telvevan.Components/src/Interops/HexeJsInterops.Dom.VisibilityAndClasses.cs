#if !SERVER_SIDE_BLAZOR
using System;
using System.Diagnostics;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;


namespace Telvevan.Components.Interops;

#pragma warning disable CA1859

using System.Runtime.CompilerServices;


public static partial class HexeJsInterops
{
    public static partial class Dom
    {
        private static partial class Native
        {
            [JSImport("DomInterops.getFirstVisibleElementId", MODULE_NAME)]
            [SupportedOSPlatform("browser")]
            public static partial string GetFirstVisibleElementId([JSMarshalAs<JSType.String>] string containerElementId, [JSMarshalAs<JSType.String>] string checkVisibilityElementId = null);

            [JSImport("DomInterops.isElementVisible", MODULE_NAME)]
            [SupportedOSPlatform("browser")]
            public static partial bool IsElementVisible([JSMarshalAs<JSType.String>] string elementId, [JSMarshalAs<JSType.String>] string containerElementId);

            [JSImport("DomInterops.setFocusOnFirstFocusableElement", MODULE_NAME)]
            [SupportedOSPlatform("browser")]
            public static partial bool SetFocusOnFirstFocusableElement([JSMarshalAs<JSType.String>] string containerElementId);

            [JSImport("DomInterops.printHtmlElement", MODULE_NAME)]
            [SupportedOSPlatform("browser")]
            public static partial void PrintHtmlElement([JSMarshalAs<JSType.String>] string elementId, [JSMarshalAs<JSType.String>] string documentTitle = null);
            
            [JSImport("DomInterops.fadeOutAndRemoveElement", MODULE_NAME)]
            [SupportedOSPlatform("browser")]
            public static partial void FadeOutAndRemoveElement([JSMarshalAs<JSType.String>] string elementId, [JSMarshalAs<JSType.Number>] int transitionDuration = 500);
            
            [JSImport("DomInterops.addClass", MODULE_NAME)]
            [SupportedOSPlatform("browser")]
            public static partial void AddClass([JSMarshalAs<JSType.String>] string elementId, [JSMarshalAs<JSType.Array<JSType.String>>] string[] @class);

            [JSImport("DomInterops.addClassBySelector", MODULE_NAME)]
            [SupportedOSPlatform("browser")]
            public static partial void AddClassBySelector([JSMarshalAs<JSType.String>] string selector, [JSMarshalAs<JSType.Array<JSType.String>>] string[] @class);
            
            [JSImport("DomInterops.removeClass", MODULE_NAME)]
            [SupportedOSPlatform("browser")]
            public static partial void RemoveClass([JSMarshalAs<JSType.String>] string elementId, [JSMarshalAs<JSType.Array<JSType.String>>] string[] @class);
            
            [JSImport("DomInterops.removeClassBySelector", MODULE_NAME)]
            [SupportedOSPlatform("browser")]
            public static partial void RemoveClassBySelector([JSMarshalAs<JSType.String>] string selector, [JSMarshalAs<JSType.Array<JSType.String>>] string[] @class);
        }
    }
}

#pragma warning restore CA1859
#endif
