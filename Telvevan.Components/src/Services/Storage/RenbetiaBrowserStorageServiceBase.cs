using Telvevan.Common.Helpers;
using Telvevan.Components.Shared;
using System.Text.Json;

namespace Telvevan.Components.Services.Storage
{
    /// <summary>
    /// Provides access to storage that outlives the lifetime of the application (storage on the device, not the memory).
    /// </summary>
    public abstract class RenbetiaBrowserStorageServiceBase
    {
        protected abstract void SetStorageValue(string key, string value);
        protected abstract string GetStorageValue(string key);

        /// <summary>
        /// Sets the value of the storage with the specified key to the given value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SetValue<T>(string key, T value = default)
        {
            string storedValue = null;

            // Serialization errors are swallowed; a value that can't be converted leaves the
            // stored entry unchanged instead of throwing.
            try
            {
                // Primitives go through a plain string conversion, everything else (including
                // string, decimal and enums) goes through JSON.
                if (!typeof(T).IsPrimitive)
                    storedValue = JsonSerializer.Serialize(value, IClientApplicationConfiguration.GetJsonTypeInfo<T>());
                else
                    storedValue = ObjectHelper.ConvertToString(value);
            }
            catch { }

            // A null or empty result is never written, so calling this with a null value does not
            // clear an existing entry; use RemoveValue for that.
            if (string.IsNullOrEmpty(storedValue))
                return;

            SetStorageValue(key, storedValue);
        }

        /// <summary>
        /// Gets the value of the storage using the specified key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public T GetValue<T>(string key, T defaultValue = default)
        {
            var rawValue = GetStorageValue(key);

            // A missing or empty entry yields the caller's default without attempting to parse.
            if (string.IsNullOrEmpty(rawValue))
                return defaultValue;

            try
            {
                if (!typeof(T).IsPrimitive)
                    return JsonSerializer.Deserialize<T>(rawValue, IClientApplicationConfiguration.GetJsonTypeInfo<T>());
                else
                    return ObjectHelper.ConvertFromString<T>(rawValue);
            }
            catch
            {
                // Malformed or type-mismatched stored text falls back to the default rather than
                // throwing.
                return defaultValue;
            }
        }
    }
}
