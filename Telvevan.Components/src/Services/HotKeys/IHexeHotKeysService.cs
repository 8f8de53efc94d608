using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Services.HotKeys;

/// <summary>
/// Registers keyboard shortcuts and runs their actions; dispose it to release its subscriptions.
/// </summary>
public interface IHexeHotKeysService : IDisposable
{
    /// <summary>
    /// Call before adding hotkeys; with no element id the listener has no specific target element.
    /// </summary>
    void Initialize(string? targetElementId = null);

    /// <summary>
    /// Defines a new hotkey and its respective action
    /// </summary>
    /// <param name="hotKey"></param>
    /// <param name="action">The action that will be run when the hotkey is activated</param>
    /// <param name="exclude">Optional event trigger exclusion</param>
    /// <param name="overrideLocalizedDescription">If you want to override the default localized description</param>
    void Add(HotKey hotKey, Func<Task> action, HotKeysExclude exclude = HotKeysExclude.Default, string? overrideLocalizedDescription = null);

    /// <inheritdoc cref="Add(HotKey, Func{Task}, HotKeysExclude, string?)"/>
    void Add(HotKey hotKey, Action action, HotKeysExclude exclude = HotKeysExclude.Default, string? overrideLocalizedDescription = null);

    /// <summary>
    /// Remove a hotkey from the service
    /// </summary>
    /// <param name="hotKey"></param>
    void Remove(HotKey hotKey);

    /// <summary>
    /// Remove a hotkey from the service with a shorter call
    /// </summary>
    /// <param name="hotKey">Format: (ModKeys+)Key</param>
    /// <example>
    /// "Alt+O" is <c>MoveUp</c> and "Shift+Alt+O" is <c>MoveDown</c>
    /// </example>
    void Remove(string hotKey);

    /// <summary>
    /// Enable all hotkey events
    /// </summary>
    /// <remarks>
    /// Events are enabled by default
    /// </remarks>
    void Enable();

    /// <summary>
    /// Disable all hotkey events
    /// </summary>
    void Disable();

    /// <summary>
    /// All hotkeys subscribed
    /// </summary>
    IReadOnlyList<HotKey> HotKeys { get; }
}
