namespace Telvevan.Components.Interops
{
    public static partial class HexeJsInterops
    {
        public static partial class Dom
        {
            private static partial class Native
            {
                /// <summary>
                /// Captures a pointer on an element so all events are captured
                /// </summary>
                [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.setPointerCapture", MODULE_NAME)]
                [System.Runtime.Versioning.SupportedOSPlatformAttribute("browser")]
                public static partial void SetPointerCapture([System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] System.String @elementId, [System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>] System.Int64 @pointerId);

                /// <summary>
                /// Releases a pointer on an element
                /// </summary>
                [System.Runtime.InteropServices.JavaScript.JSImport("DomInterops.releasePointerCapture", MODULE_NAME)]
                [System.Runtime.Versioning.SupportedOSPlatformAttribute("browser")]
                public static partial void ReleasePointerCapture([System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] System.String @elementId, [System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>] System.Int64 @pointerId);
            }
        }
    }
}
