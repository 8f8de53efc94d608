using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Telvevan.Components.Services.Storage
{
    /// <summary>
    /// Provides access to in-memory storage that doesn't outlive the current application session.
    /// </summary>
    public class RenbetiaInMemoryStorageService : IKeyValueStorageService
    {
        /// <summary>
        /// Static, so every instance of this service shares the same values for the lifetime of the
        /// app.
        /// </summary>
        private static readonly ConcurrentDictionary<string, object> _storedValues = new ConcurrentDictionary<string, object>();
        
        /// <summary>
        /// Sets the value of the storage with the specified key to the given value.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SetValue<T>(string key, T value = default)
        {
            // Null values are ignored rather than stored, so an existing entry keeps its old
            // value.
            if (value is null)
                return;

            // The stored object is the same reference the caller passed; later changes to a
            // mutable value are seen by readers.
            _storedValues.AddOrUpdate(key, value, (a, oldValue) => value);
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
            if (!_storedValues.TryGetValue(key, out var rawStoredValue))
                return defaultValue;

            // Cast fails with InvalidCastException if the value was stored under a different type;
            // no conversion is attempted.
            return (T)rawStoredValue;
        }

        /// <summary>
        /// Removes the value with the specified key.
        /// </summary>
        /// <param name="key"></param>
        public void RemoveValue(string key)
        {
            // Removing a key that doesn't exist does nothing.
            _storedValues.Remove(key, out _);
        }

        /// <summary>
        /// Gets and removes the value with the specified key. If the key doesn't exist, the default value is returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public T GetValueAndRemove<T>(string key, T defaultValue = default)
        {
            // TryRemove makes read-and-remove one step, so only one caller can take a given value.
            if (!_storedValues.TryRemove(key, out var rawStoredValue))
                return defaultValue;

            return (T)rawStoredValue;
        }
    }
}
