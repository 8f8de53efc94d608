namespace Telvevan.Components.Interops
{
    using System;
    using System.Runtime.InteropServices.JavaScript;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Versioning;
    using Telvevan.Components.Annotations;

    /// <summary>
    ///     Provides functionality to bundle JavaScript files.
    /// </summary>
    public static partial class HexeJsInterops
    {
        [HexeInteropBundleType(HexeInteropBundleType.Core)]
        public static partial class Toast
        {
            /// <summary>
            /// Prefix for the imported script names. The script module has to expose "show" and
            /// "showWithAction" under this name, or binding the imports fails when they are first
            /// called.
            /// </summary>
            const string NAMESPACE = "ToastInterops";

            /// <param name="mainText">
            ///     The primary toast message text.
            /// </param>
            /// <param name="secondaryText">
            ///     (Optional) The secondary toast message text.
            /// </param>
            /// <param name="severity">
            ///     The severity level of the toast. This controls styling (e.g. info, success, warning, error).
            /// </param>
            /// <param name="zIndex">
            ///     (Optional) The css "z-index" attribute value.
            /// </param>
            /// <param name="position">
            ///     The location on the screen where the toast should appear.
            /// </param>
            /// <param name="iconGlyph">
            ///     (Optional) The glyph to display if using a glyph-based icon (such as Material Icons or Font Awesome).
            /// </param>
            /// <param name="iconCssClass">
            ///     (Optional) The CSS class to apply to the icon element.
            /// </param>
            /// <param name="listener">
            ///     An object to use as the event listener target.
            /// </param>
            /// <exception cref="PlatformNotSupportedException">
            ///     <para>Is not <see cref="OperatingSystem.IsBrowser" />.</para>
            /// </exception>
            public static void Show
            (
                string mainText,
                string? secondaryText,
                short severity,
                int zIndex,
                short position,
                string iconGlyph,
                string? iconCssClass,
                object listener
            )
            {
                // Outside the browser the imported functions cannot run. The call is routed to
                // ThrowIfNotStubbed, so tests and server prerendering can opt into a silent no-op
                // instead of an exception.
                if (!OperatingSystem.IsBrowser())
                {
                    // When stubbing is allowed this returns without throwing. The early return
                    // then skips the Native call, which the SupportedOSPlatform attribute limits
                    // to the browser.
                    ThrowIfNotStubbed();
                    // Without this return, a stubbed non-browser run would fall through into
                    // Native.Show and fail there.
                    return;
                }

                // Arguments pass in the same order as the JSImport signature. The script receives
                // them positionally, so reordering parameters on either side silently swaps
                // values. severity and position cross as short, so only values within
                // -32768..32767 can be sent. zIndex crosses as an int, so any 32-bit value is
                // allowed.
                Native.Show
                (
                    mainText,
                    secondaryText,
                    severity,
                    zIndex,
                    position,
                    iconGlyph,
                    iconCssClass,
                    listener
                );
            }

            /// <param name="mainText">
            ///     The primary toast message text.
            /// </param>
            /// <param name="secondaryText">
            ///     (Optional) The secondary toast message text.
            /// </param>
            /// <param name="severity">
            ///     The severity level of the toast. This controls styling (e.g. info, success, warning, error).
            /// </param>
            /// <param name="zIndex">
            ///     (Optional) The css "z-index" attribute value.
            /// </param>
            /// <param name="position">
            ///     The location on the screen where the toast should appear.
            /// </param>
            /// <param name="actionText">
            ///     (Optional) The text for the action button displayed on the toast (if provided).
            /// </param>
            /// <param name="iconGlyph">
            ///     (Optional) The glyph to display if using a glyph-based icon (such as Material Icons or Font Awesome).
            /// </param>
            /// <param name="iconCssClass">
            ///     (Optional) The CSS class to apply to the icon element.
            /// </param>
            /// <param name="listener">
            ///     An object to use as the event listener target.
            /// </param>
            /// <exception cref="PlatformNotSupportedException">
            ///     <para>Is not <see cref="OperatingSystem.IsBrowser" />.</para>
            /// </exception>
            public static void ShowWithAction
            (
                string mainText,
                string? secondaryText,
                short severity,
                int zIndex,
                short position,
                string? actionText,
                string iconGlyph,
                string? iconCssClass,
                object listener
            )
            {
                // This is the same platform guard as Show. ShowWithAction has its own import, so
                // both methods must keep the guard in step.
                if (!OperatingSystem.IsBrowser())
                {
                    // A stubbed environment gets no toast and no action button. The listener never
                    // receives any event from it.
                    ThrowIfNotStubbed();
                    // The return keeps the browser-only Native.ShowWithAction from being reached
                    // off-browser.
                    return;
                }

                // actionText sits between position and iconGlyph here, unlike in Show. The
                // script's showWithAction must read its arguments in this order. actionText may be
                // null and is then marshalled as a JavaScript null.
                Native.ShowWithAction
                (
                    mainText,
                    secondaryText,
                    severity,
                    zIndex,
                    position,
                    actionText,
                    iconGlyph,
                    iconCssClass,
                    listener
                );
            }



            [SupportedOSPlatform("browser")]
            private static partial class Native
            {
                /// <param name="mainText">
                ///     The primary toast message text.
                /// </param>
                /// <param name="secondaryText">
                ///     (Optional) The secondary toast message text.
                /// </param>
                /// <param name="severity">
                ///     The severity level of the toast. This controls styling (e.g. info, success, warning, error).
                /// </param>
                /// <param name="zIndex">
                ///     (Optional) The css "z-index" attribute value.
                /// </param>
                /// <param name="position">
                ///     The location on the screen where the toast should appear.
                /// </param>
                /// <param name="iconGlyph">
                ///     (Optional) The glyph to display if using a glyph-based icon (such as Material Icons or Font
                ///     Awesome).
                /// </param>
                /// <param name="iconCssClass">
                ///     (Optional) The CSS class to apply to the icon element.
                /// </param>
                /// <param name="listener">
                ///     An object to use as the event listener target.
                /// </param>
                [JSImport(functionName: $"{NAMESPACE}.show", moduleName: MODULE_NAME)]
                [SupportedOSPlatform("browser")]
                public static partial void Show
                (
                    [JSMarshalAs<JSType.String>] string mainText,
                    [JSMarshalAs<JSType.String>] string? secondaryText,
                    [JSMarshalAs<JSType.Number>] short severity,
                    [JSMarshalAs<JSType.Number>] int zIndex,
                    [JSMarshalAs<JSType.Number>] short position,
                    [JSMarshalAs<JSType.String>] string iconGlyph,
                    [JSMarshalAs<JSType.String>] string? iconCssClass,
                    [JSMarshalAs<JSType.Any>] object listener
                );

                /// <param name="mainText">
                ///     The primary toast message text.
                /// </param>
                /// <param name="secondaryText">
                ///     (Optional) The secondary toast message text.
                /// </param>
                /// <param name="severity">
                ///     The severity level of the toast. This controls styling (e.g. info, success, warning, error).
                /// </param>
                /// <param name="zIndex">
                ///     (Optional) The css "z-index" attribute value.
                /// </param>
                /// <param name="position">
                ///     The location on the screen where the toast should appear.
                /// </param>
                /// <param name="actionText">
                ///     (Optional) The text for the action button displayed on the toast (if provided).
                /// </param>
                /// <param name="iconGlyph">
                ///     (Optional) The glyph to display if using a glyph-based icon (such as Material Icons or Font
                ///     Awesome).
                /// </param>
                /// <param name="iconCssClass">
                ///     (Optional) The CSS class to apply to the icon element.
                /// </param>
                /// <param name="listener">
                ///     An object to use as the event listener target.
                /// </param>
                [JSImport(functionName: $"{NAMESPACE}.showWithAction", moduleName: MODULE_NAME)]
                [SupportedOSPlatform("browser")]
                public static partial void ShowWithAction
                (
                    [JSMarshalAs<JSType.String>] string mainText,
                    [JSMarshalAs<JSType.String>] string? secondaryText,
                    [JSMarshalAs<JSType.Number>] short severity,
                    [JSMarshalAs<JSType.Number>] int zIndex,
                    [JSMarshalAs<JSType.Number>] short position,
                    [JSMarshalAs<JSType.String>] string? actionText,
                    [JSMarshalAs<JSType.String>] string iconGlyph,
                    [JSMarshalAs<JSType.String>] string? iconCssClass,
                    [JSMarshalAs<JSType.Any>] object listener
                );
            }
        }
    }
}
