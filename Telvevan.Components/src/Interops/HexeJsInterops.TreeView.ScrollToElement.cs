/*
 * Declares the JavaScript import that scrolls the element with one id inside the scrollable
 * element with another id, using "smooth" unless the caller passes another behavior.
 */
using System.Runtime.InteropServices.JavaScript;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
    public static partial class TreeView
    {
        private static partial class Native
        {
            [JSImport("TreeViewInterops.scrollToElement", MODULE_NAME)]
            public static partial void ScrollToElement(string elementId, string scrollableElementId, string behavior = "smooth");
        }
    }
}
