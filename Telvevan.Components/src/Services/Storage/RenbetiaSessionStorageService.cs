using static Telvevan.Components.Interops.HexeJsInterops;

namespace Telvevan.Components.Services.Storage
{
    /// <summary>
    /// Provides access to session storage that doesn't outlive the current browser session.
    /// </summary>
    public class RenbetiaSessionStorageService : RenbetiaBrowserStorageServiceBase, IKeyValueStorageService
    {
        /// <summary>
        /// Same contract as the local storage service, but values end with the browser session.
        /// </summary>
        protected override void SetStorageValue(string key, string value) => Utility.SetSessionStorageValue(key, value);
        protected override string GetStorageValue(string key) => Utility.GetSessionStorageValue(key);

        /// <summary>
        /// Removes the value with the specified key.
        /// </summary>
        /// <param name="key"></param>
        public void RemoveValue(string key) => Utility.RemoveSessionStorageValue(key);
    }
}
