/*
 * Holds a shared, fixed set of standard shortcuts as definitions. The third argument of each is a
 * translation key, turned into a localized HotKey through ToKeyBinding. Several share a physical
 * key and differ only by modifier: Back is Control with ArrowLeft while MoveLeft is ArrowLeft
 * alone, and NavigatePrevious is Shift with Tab while NavigateNext is Tab alone. Because handlers
 * are keyed by the script string, and Back gives "Ctrl+Left" while MoveLeft carries no "Ctrl",
 * such pairs register as separate combinations.
 */
namespace Telvevan.Components.Services.HotKeys;

public static class DefaultHotKeyDefinitions
{
    public static HotKeyDefinition Back { get; } = new(HotKeysModKey.Control, HotKeysKey.ArrowLeft, "Back");

    public static HotKeyDefinition Search { get; } = new(HotKeysModKey.None, HotKeysKey.F3, "Search");

    public static HotKeyDefinition LookupActivation { get; } = new(HotKeysModKey.None, HotKeysKey.F4, "LookupActivation");

    public static HotKeyDefinition Close { get; } = new(HotKeysModKey.None, HotKeysKey.Escape, "Close");

    public static HotKeyDefinition Confirm { get; } = new(HotKeysModKey.None, HotKeysKey.Enter, "Confirm");

    public static HotKeyDefinition Toggle { get; } = new(HotKeysModKey.None, HotKeysKey.Space, "Toggle");

    public static HotKeyDefinition NavigatePrevious { get; } = new(HotKeysModKey.Shift, HotKeysKey.Tab, "NavigatePrevious");

    public static HotKeyDefinition NavigateNext { get; } = new(HotKeysModKey.None, HotKeysKey.Tab, "NavigateNext");

    public static HotKeyDefinition MoveUp { get; } = new(HotKeysModKey.None, HotKeysKey.ArrowUp, "MoveUp");

    public static HotKeyDefinition MoveDown { get; } = new(HotKeysModKey.None, HotKeysKey.ArrowDown, "MoveDown");

    public static HotKeyDefinition MoveLeft { get; } = new(HotKeysModKey.None, HotKeysKey.ArrowLeft, "MoveLeft");

    public static HotKeyDefinition MoveRight { get; } = new(HotKeysModKey.None, HotKeysKey.ArrowRight, "MoveRight");

    public static HotKeyDefinition Delete { get; } = new(HotKeysModKey.Control, HotKeysKey.Delete, "Delete");

    public static HotKeyDefinition Help { get; } = new(HotKeysModKey.None, HotKeysKey.F1, "Help");

    public static HotKeyDefinition New { get; } = new(HotKeysModKey.Shift, HotKeysKey.N, "New");

    public static HotKeyDefinition Save { get; } = new(HotKeysModKey.Control, HotKeysKey.S, "Save");
}
