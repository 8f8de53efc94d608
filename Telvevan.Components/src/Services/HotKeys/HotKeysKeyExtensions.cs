/*
 * Maps keys to the names the script side uses. Modifier keys and arrows get short names such as
 * "Ctrl" or "Up", and every other key falls back to GetKeyEventValue, so Tab stays "Tab" and Num3
 * becomes "3".
 */
namespace Telvevan.Components.Services.HotKeys;

internal static class HotKeysKeyExtensions
{
    public static string ToJsString(this HotKeysKey key)
    {
        return key switch
        {
            HotKeysKey.Shift => "Shift",
            HotKeysKey.Control => "Ctrl",
            HotKeysKey.Alt => "Alt",
            HotKeysKey.Command => "Cmd",
            HotKeysKey.ArrowUp => "Up",
            HotKeysKey.ArrowRight => "Right",
            HotKeysKey.ArrowDown => "Down",
            HotKeysKey.ArrowLeft => "Left",
            _ => HotKeysKeyHelper.GetKeyEventValue(key)
        };
    }
}
