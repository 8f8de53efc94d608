/*
 * Describes one concrete shortcut with its display text, and produces the string used to register
 * and match it in script.
 */
namespace Telvevan.Components.Services.HotKeys;

public class HotKey
{
    public HotKey(HotKeysModKey modKey, HotKeysKey key, string localizedDescription)
    {
        LocalizedDescription = localizedDescription;

        ModKey = modKey;
        Key = key;

        // Computed once here; for example, Space gives a single space and Num5 gives "5".
        KeyEventValue = HotKeysKeyHelper.GetKeyEventValue(key);
    }

    public string LocalizedDescription { get; }

    public HotKeysModKey ModKey { get; }

    public HotKeysKey Key { get; }

    public string KeyEventValue { get; }

    /// <summary>
    /// Adds "+" only when the modifier text is non-empty. For example, Control with S gives
    /// "Ctrl+S", while a null modifier string leaves just "F3".
    /// </summary>
    internal string ToJsString()
    {
        var modKeyStr = ModKey.ToJsString();

        if (!string.IsNullOrEmpty(modKeyStr))
        {
            modKeyStr += "+";
        }

        return modKeyStr + Key.ToJsString();
    }
}
