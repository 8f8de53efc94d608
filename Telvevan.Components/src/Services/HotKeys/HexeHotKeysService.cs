/*
 * Keeps a per-instance table of shortcut strings and handlers in .NET, while key listening runs in
 * script; the two are tied together by a random identifier sent on every interop call.
 * Registering, removing, enabling and disabling all do nothing until Initialize has run in a
 * browser, so elsewhere the service stays inert. OnHotKeysAsync finds a handler by the exact
 * string HotKey.ToJsString produces.
 */
using Telvevan.Components.Interops;
using Telvevan.Common.ShortUniqueId;

namespace Telvevan.Components.Services.HotKeys;

/// <summary>
/// Provides scoped keyboard shortcut management through JavaScript interop.
/// Call <see cref="Initialize"/> once, register shortcuts with
/// <see cref="Add(HotKey, Func{Task}, HotKeysExclude, string?)"/>, and call
/// <see cref="Dispose"/> to release all resources.
/// </summary>
public class HexeHotKeysService : IHexeHotKeysService, IDisposable
{
    /// <summary>
    /// True only after Initialize has run in a browser; Add, Remove, Enable and Disable return
    /// early while it is false.
    /// </summary>
    private bool _isInitialized;

    public IReadOnlyList<HotKey> HotKeys => _hotKeys.AsReadOnly();

    private readonly List<HotKey> _hotKeys = [];
    /// <summary>
    /// Six random characters that scope this instance's registrations on the script side.
    /// </summary>
    private readonly string _identifier = ShortUniqueIdGenerator.SharedAlphaNumberLower.Value.GenerateRandom(6);
    /// <summary>
    /// Keyed by the same string sent to script, so each combination has at most one handler.
    /// </summary>
    private readonly Dictionary<string, Func<Task>> _handlers = [];

    public void Initialize(string? targetElementId = null)
    {
        if (!OperatingSystem.IsBrowser())
        {
            return;
        }

        HexeJsInterops.HotKeys.Initialize(_identifier, this, targetElementId);
        _isInitialized = true;
    }

    public void Add(HotKey hotKey, Action action, HotKeysExclude exclude = HotKeysExclude.Default, string? overrideLocalizedDescription = null)
    {
        Add(hotKey, () =>
        {
            action();
            return Task.CompletedTask;
        }, exclude, overrideLocalizedDescription);
    }

    public void Add(HotKey hotKey, Func<Task> action, HotKeysExclude exclude = HotKeysExclude.Default, string? overrideLocalizedDescription = null)
    {
        if (!_isInitialized)
        {
            return;
        }

        _hotKeys.Add(hotKey);

        var jsString = hotKey.ToJsString();

        HexeJsInterops.HotKeys.Add(_identifier, jsString, (short)exclude);
        // A combination that is already registered makes this Add throw, so remove it before
        // adding it again.
        _handlers.Add(jsString, action);
    }

    public void Remove(HotKey hotKey) => Remove(hotKey.ToJsString());

    public void Remove(string hotKeyJsString)
    {
        if (!_isInitialized)
        {
            return;
        }

        // Removes every stored HotKey with this string; for example, two Ctrl+S entries with
        // different descriptions both go.
        _hotKeys.RemoveAll(storedHotKey => storedHotKey.ToJsString() == hotKeyJsString);
        HexeJsInterops.HotKeys.Remove(_identifier, hotKeyJsString);
        _handlers.Remove(hotKeyJsString);
    }

    public void Disable()
    {
        if (!_isInitialized)
        {
            return;
        }

        // Only pauses the script side; handlers and the list stay in place for Enable.
        HexeJsInterops.HotKeys.SetEnabled(_identifier, false);
    }

    public void Enable()
    {
        if (!_isInitialized)
        {
            return;
        }

        HexeJsInterops.HotKeys.SetEnabled(_identifier, true);
    }

    public void Dispose()
    {
        // Local tables are cleared even when never initialized; the script side is released only
        // if it was set up.
        _handlers.Clear();
        _hotKeys.Clear();

        if (_isInitialized)
        {
            HexeJsInterops.HotKeys.Dispose(_identifier);
        }

        GC.SuppressFinalize(this);
    }

    internal Task OnHotKeysAsync(string keys)
    {
        // An unknown combination returns a completed task instead of failing.
        return _handlers.TryGetValue(keys, out var handler) ? handler.Invoke() : Task.CompletedTask;
    }
}
