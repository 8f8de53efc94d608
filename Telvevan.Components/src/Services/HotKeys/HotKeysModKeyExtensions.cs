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
            _ => ToCombinedJsString(modKey)
        };
    }

    private static string? ToCombinedJsString(HotKeysModKey modKey)
    {
        // Same order as the script builds from a key event (Ctrl, Cmd, Alt, Shift), so the strings match.
        string? result = null;
        foreach (var flag in new[] { HotKeysModKey.Control, HotKeysModKey.Command, HotKeysModKey.Alt, HotKeysModKey.Shift })
        {
            if (modKey.HasFlag(flag))
                result = result is null ? flag.ToJsString() : result + "+" + flag.ToJsString();
        }
        return result;
    }
}
