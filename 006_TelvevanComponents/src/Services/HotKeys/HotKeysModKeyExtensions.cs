namespace Telvevan.Components.Services.HotKeys;

internal static class HotKeysModKeyExtensions
{
    /// <summary>
    /// Unlike the display helper, this returns null for None so HotKey.ToJsString can skip the "+"
    /// separator.
    /// </summary>
    public static string? ToJsString(this HotKeysModKey modKey)
    {
        return modKey switch
        {
            HotKeysModKey.Shift => "Shift",
            HotKeysModKey.Control => "Ctrl",
            HotKeysModKey.Alt => "Alt",
            HotKeysModKey.Command => "Cmd",
            _ => null
        };
    }
}
