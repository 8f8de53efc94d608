/*
 * Bridges a set of JavaScript hot-key functions in which every call is keyed by a string
 * identifier that the caller chooses. The identifier given to Initialize, along with a listener
 * and an optional target element id, is passed again to Add, Remove, SetEnabled and Dispose.
 * Outside a browser runtime each method calls ThrowIfNotStubbed with its own name and returns
 * without reaching JavaScript. In the browser it forwards its arguments unchanged to the matching
 * binding in Native.
 */
using System;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.JavaScript;
using Telvevan.Components.Annotations;

namespace Telvevan.Components.Interops
{
    public static partial class HexeJsInterops
    {
        [HexeInteropBundleType(HexeInteropBundleType.Core)]
        public static partial class HotKeys
        {
            /// <summary>
            /// Prefixed to each JSImport name, giving paths such as HotKeysInterops.setEnabled
            /// inside the module named by MODULE_NAME.
            /// </summary>
            const string NAMESPACE = "HotKeysInterops";

            /// <param name="identifier">Stable id used for cleanup via <see cref="Dispose"/>.</param>
            public static void Initialize(string identifier, object listener, string? targetElementId = null)
            {
                // OperatingSystem.IsBrowser is false on server and desktop hosts, so this branch
                // keeps those hosts from calling a binding marked SupportedOSPlatform("browser").
                if (!OperatingSystem.IsBrowser())
                {
                    ThrowIfNotStubbed(nameof(Initialize));
                    return;
                }
                Native.Initialize(identifier, listener, targetElementId);
            }

            /// <summary>
            /// exclude is a 16-bit value sent to JavaScript as a Number, so the script receives it
            /// in the range -32768 to 32767.
            /// </summary>
            public static void Add(string identifier, string keys, short exclude)
            {
                if (!OperatingSystem.IsBrowser())
                {
                    ThrowIfNotStubbed(nameof(Add));
                    return;
                }
                Native.Add(identifier, keys, exclude);
            }

            public static void Remove(string identifier, string keys)
            {
                if (!OperatingSystem.IsBrowser())
                {
                    ThrowIfNotStubbed(nameof(Remove));
                    return;
                }
                Native.Remove(identifier, keys);
            }

            public static void SetEnabled(string identifier, bool enabled)
            {
                if (!OperatingSystem.IsBrowser())
                {
                    ThrowIfNotStubbed(nameof(SetEnabled));
                    return;
                }
                Native.SetEnabled(identifier, enabled);
            }

            /// <summary>
            /// Needs the identifier given to Initialize; this class stores no state, so the caller
            /// must keep that identifier until this call.
            /// </summary>
            public static void Dispose(string identifier)
            {
                if (!OperatingSystem.IsBrowser())
                {
                    ThrowIfNotStubbed(nameof(Dispose));
                    return;
                }
                Native.Dispose(identifier);
            }

            [SupportedOSPlatform("browser")]
            static partial class Native
            {
                /// <summary>
                /// listener is marshalled with JSType.Any, so the object crosses into JavaScript
                /// without a fixed type, and targetElementId may be null.
                /// </summary>
                [JSImport($"{NAMESPACE}.initialize", MODULE_NAME)]
                public static partial void Initialize([JSMarshalAs<JSType.String>] string identifier, [JSMarshalAs<JSType.Any>] object listener, [JSMarshalAs<JSType.String>] string? targetElementId = null);

                [JSImport($"{NAMESPACE}.add", MODULE_NAME)]
                public static partial void Add([JSMarshalAs<JSType.String>] string identifier, [JSMarshalAs<JSType.String>] string keys, [JSMarshalAs<JSType.Number>] short exclude);

                [JSImport($"{NAMESPACE}.remove", MODULE_NAME)]
                public static partial void Remove([JSMarshalAs<JSType.String>] string identifier, [JSMarshalAs<JSType.String>] string keys);

                [JSImport($"{NAMESPACE}.setEnabled", MODULE_NAME)]
                public static partial void SetEnabled([JSMarshalAs<JSType.String>] string identifier, [JSMarshalAs<JSType.Boolean>] bool enabled);

                [JSImport($"{NAMESPACE}.dispose", MODULE_NAME)]
                public static partial void Dispose([JSMarshalAs<JSType.String>] string identifier);
            }
        }
    }
}
