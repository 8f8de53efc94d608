using static Telvevan.Components.Interops.HexeJsInterops;
using System.Runtime.InteropServices.JavaScript;

namespace Telvevan.Components.Services.Storage
{
    /// <summary>
    /// Provides access to local storage that outlives the current browser session.
    /// </summary>
    public class RenbetiaLocalStorageService : RenbetiaBrowserStorageServiceBase, IKeyValueStorageService
    {
        /// <summary>
        /// Storage access is delegated to the JavaScript interop helper, so this only works where
        /// browser localStorage is available.
        /// </summary>
        protected override void SetStorageValue(string key, string value) => Utility.SetLocalStorageValue(key, value);
        protected override string GetStorageValue(string key) => Utility.GetLocalStorageValue(key);

        /// <summary>
        /// Removes the value with the specified key.
        /// </summary>
        /// <param name="key"></param>
        public void RemoveValue(string key) => Utility.RemoveLocalStorageValue(key);
    }
}
