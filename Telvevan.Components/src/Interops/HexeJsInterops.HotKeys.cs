using System.Runtime.InteropServices.JavaScript;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
    public static partial class HotKeys
    {
        static partial class Native
        {
            // ========================================================
            // TelvevanHotKeys JS API
            // JS functions:
            //  1. Remove(identifier, keys)
            //  2. SetEnabled(identifier, enabled)
            //  3. Dispose(identifier)
            // ========================================================

            // ----------------------------
            // 1. Remove
            // ----------------------------
            [JSImport("HotKeysInterops.remove", "Telvevan.Components")]
            public static partial void Remove(
                [JSMarshalAs<JSType.String>] string identifier,
                [JSMarshalAs<JSType.String>] string keys);

            // ----------------------------
            // 2. SetEnabled
            // ----------------------------
            [JSImport("HotKeysInterops.setEnabled", "Telvevan.Components")]
            public static partial void SetEnabled(
                [JSMarshalAs<JSType.String>] string identifier,
                [JSMarshalAs<JSType.Boolean>] bool enabled);

            // ----------------------------
            // 3. Dispose
            // ----------------------------
            [JSImport("HotKeysInterops.dispose", "Telvevan.Components")]
            public static partial void Dispose(
                [JSMarshalAs<JSType.String>] string identifier);
        }
    }
}
