/*
 * Exposes browser-side JavaScript functions for the page title, theme preference, cookies, local
 * and session storage, file downloads, URL and window handling, blob URLs, the clipboard and a
 * configuration-loaded notification as public static methods. Each public method first checks
 * OperatingSystem.IsBrowser(). In the browser it forwards its arguments unchanged to the matching
 * member of the nested Native class, whose JSImport declarations bind to functions of a JavaScript
 * module. Outside the browser it calls ThrowIfNotStubbed and then returns a fixed fallback without
 * touching JavaScript. The class is tagged with the Core interop bundle type.
 */
using System.ComponentModel;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;
using Telvevan.Components.Annotations;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
    [HexeInteropBundleType(HexeInteropBundleType.Core)]
    public static partial class Utility
    {
        private const string NAMESPACE = "UtilityInterops";

        public static bool IsIPad()
        {
            // Whether execution continues past ThrowIfNotStubbed depends on that helper, and the
            // returns that follow give the values callers see when it does.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                // Outside the browser the answer is false, so callers take the non-iPad path.
                return false;
            }

            return Native.IsIPad();
        }

        public static void SetTitle(string title)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                return;
            }

            Native.SetTitle(title);
        }

        public static bool IsDarkThemePreferred()
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                // The non-browser fallback is true, so callers outside the browser behave as if a
                // dark theme is preferred.
                return true;
            }

            return Native.IsDarkThemePreferred();
        }

        public static string GetCookie(string cookieName)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                // The non-browser fallback echoes the argument instead of reading a cookie, so
                // GetCookie("lang") returns "lang".
                return cookieName;
            }

            return Native.GetCookie(cookieName);
        }

        public static void SetCookie(string cookieName, string value, int? expireInDays)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                return;
            }

            // A null expireInDays is passed to the JavaScript side unchanged, and that side
            // decides what a missing expiry means.
            Native.SetCookie(cookieName, value, expireInDays);
        }

        public static void SetLocalStorageValue(string propertyName, string value)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                return;
            }

            Native.SetLocalStorageValue(propertyName, value);
        }

        public static string GetLocalStorageValue(string propertyName)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                // Like GetCookie, this echoes the key outside the browser, so
                // GetLocalStorageValue("theme") returns "theme" rather than a stored value.
                return propertyName;
            }

            return Native.GetLocalStorageValue(propertyName);
        }

        public static void RemoveLocalStorageValue(string propertyName)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                return;
            }

            Native.RemoveLocalStorageValue(propertyName);
        }

        public static void SetSessionStorageValue(string propertyName, string value)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                return;
            }

            Native.SetSessionStorageValue(propertyName, value);
        }

        public static string GetSessionStorageValue(string propertyName)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                // The key is echoed here too, so session reads outside the browser return the
                // property name passed in.
                return propertyName;
            }

            return Native.GetSessionStorageValue(propertyName);
        }

        public static void RemoveSessionStorageValue(string propertyName)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                return;
            }

            Native.RemoveSessionStorageValue(propertyName);
        }

        public static Task DownloadFileFromUrlAsync(string fileUrl, string? fileName = null, string[]? headers = null)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                // An already completed task lets awaiting callers finish at once outside the
                // browser. In the browser, the returned task completes when the JavaScript side
                // finishes.
                return Task.CompletedTask;
            }

            return Native.DownloadFileFromUrlAsync(fileUrl, fileName, headers);
        }

        public static void UpdateUrl(string url, bool replace = false)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                return;
            }

            // The replace flag goes to JavaScript as-is, and its default of false comes from the
            // wrapper's signature.
            Native.UpdateUrl(url, replace);
        }

        public static void OpenWindow(string url, string target = "_blank", bool isPopup = false)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                return;
            }

            // The defaults come from the wrapper: target "_blank" and isPopup false, unless the
            // caller overrides them.
            Native.OpenWindow(url, target, isPopup);
        }

        /// <summary>
        /// Revokes a blob url to prevent memory leaks.
        /// </summary>
        public static void RevokeObjectURL(string blobUrl)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                return;
            }

            Native.RevokeObjectURL(blobUrl);
        }

        public static Task<bool> WriteToClipboardAsync(string text)
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                // Outside the browser this reports success (true) even though nothing is written
                // to any clipboard.
                return Task.FromResult(true);
            }

            return Native.WriteToClipboardAsync(text);
        }

        /// <summary>
        /// EditorBrowsable(Never) hides this method from IntelliSense, but it remains public and
        /// callable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void NotifyApplicationConfigurationLoaded()
        {
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed();
                return;
            }

            Native.NotifyApplicationConfigurationLoaded();
        }


        [SupportedOSPlatform("browser")]
        private static partial class Native
        {
            /// <returns>
            /// true if the device that makes the request presents itself as an iPad
            /// </returns>
            [JSImport("UtilityInterops.isIPad", MODULE_NAME)]
            public static partial bool IsIPad();

            /// <summary>
            /// Native is marked browser-only with SupportedOSPlatform. The platform-compatibility
            /// analyzer accepts the calls above because every public wrapper reaches Native only
            /// after OperatingSystem.IsBrowser() returns true.
            /// </summary>
            [JSImport("UtilityInterops.setTitle", MODULE_NAME)]
            public static partial void SetTitle(string title);

            [JSImport("UtilityInterops.isDarkThemePreferred", MODULE_NAME)]
            public static partial bool IsDarkThemePreferred();

            [JSImport("UtilityInterops.getCookie", MODULE_NAME)]
            public static partial string GetCookie(string cookieName);

            /// <summary>
            /// JSMarshalAs sends expireInDays to JavaScript as a Number, and the wrapper passes the
            /// caller's nullable value through unchanged.
            /// </summary>
            [JSImport("UtilityInterops.setCookie", MODULE_NAME)]
            public static partial void SetCookie(string cookieName, string value, [JSMarshalAs<JSType.Number>] int? expireInDays);

            [JSImport("UtilityInterops.setLocalStorageValue", MODULE_NAME)]
            public static partial void SetLocalStorageValue(string propertyName, string value);
        }
    }
}
