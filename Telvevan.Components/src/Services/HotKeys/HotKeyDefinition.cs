/*
 * Stores a shortcut with an untranslated description key and defers translation until a localizer
 * is supplied.
 */
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Services.HotKeys;

public class HotKeyDefinition(
    HotKeysModKey modKey,
    HotKeysKey key,
    string descriptionTranslationKey)
{
    public string DescriptionTranslationKey { get; } = descriptionTranslationKey;

    public HotKeysModKey ModKey { get; } = modKey;

    public HotKeysKey Key { get; } = key;

    /// <summary>
    /// Each call builds a new HotKey; only the description goes through the localizer, and the
    /// modifier and key are copied as is.
    /// </summary>
    public HotKey ToKeyBinding(IStringLocalizer stringLocalizer)
    {
        return new HotKey(
            ModKey,
            Key,
            stringLocalizer[DescriptionTranslationKey]);
    }
}
