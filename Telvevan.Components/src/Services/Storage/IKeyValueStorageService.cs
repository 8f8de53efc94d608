/*
 * Stores values by key, reads them with a fallback default, and removes them.
 */
namespace Telvevan.Components.Services.Storage;

internal interface IKeyValueStorageService
{
    void SetValue<T>(string key, T value);

    T GetValue<T>(string key, T defaultValue);

    void RemoveValue(string key);
}
