/*
 * Turns keys and modifiers into text for two uses. GetModKeyName and GetKeyName give labels for
 * display, while GetKeyEventValue gives the value HotKey stores as KeyEventValue, which script
 * names also fall back to. The two can differ: Escape shows as "ESC" but its event value is
 * "Escape", and Command shows as "Command" while its script name is "Cmd".
 */
namespace Telvevan.Components.Services.HotKeys;

internal static class HotKeysKeyHelper
{
    /// <summary>
    /// Returns an empty string for HotKeysModKey.None or any unmapped value, so callers can
    /// concatenate without a null check. Combined modifiers are joined with "+", e.g. "Ctrl+Shift".
    /// </summary>
    internal static string GetModKeyName(HotKeysModKey modKey)
    {
        // Single modifiers map to their key counterpart so the label comes from GetKeyName; any
        // other value becomes null and goes to the combined branch.
        var hotKeysKeyNullable = modKey switch
        {
            HotKeysModKey.Alt => HotKeysKey.Alt,
            HotKeysModKey.Shift => HotKeysKey.Shift,
            HotKeysModKey.Control => HotKeysKey.Control,
            HotKeysModKey.Command => HotKeysKey.Command,
            _ => default(HotKeysKey?),
        };

        if (!hotKeysKeyNullable.HasValue)
        {
            // Each flag present is named by a recursive call that lands in the single-flag branch
            // above, in Control, Command, Alt, Shift order. For example, Alt with Command gives
            // "Command+Alt", unlike the script string "Cmd+Alt".
            return string.Join("+", new[] { HotKeysModKey.Control, HotKeysModKey.Command, HotKeysModKey.Alt, HotKeysModKey.Shift }
                .Where(flag => modKey.HasFlag(flag))
                .Select(GetModKeyName));
        }

        var key = hotKeysKeyNullable.Value;

        return GetKeyName(key);
    }

    internal static string GetKeyName(HotKeysKey key)
    {
        // Display labels only: arrows become glyphs and Escape becomes "ESC", so these are never
        // equal to the script strings. Keys not listed get the four-letter text "null", not a null
        // reference.
        return key switch
        {
            HotKeysKey.Backspace => "Back",
            HotKeysKey.Tab => "Tab",
            HotKeysKey.Enter => "Enter",
            HotKeysKey.Escape => "ESC",
            HotKeysKey.Hyphen => "-",
            HotKeysKey.Comma => ",",
            HotKeysKey.Period => ".",
            HotKeysKey.SingleQuote => "'",
            HotKeysKey.Slash => "/",
            HotKeysKey.BackSlash => "\\",
            HotKeysKey.SquareBracketLeft => "[",
            HotKeysKey.SquareBracketRight => "]",
            HotKeysKey.PageUp => "Pag ↑",
            HotKeysKey.PageDown => "Pag ↓",
            HotKeysKey.Insert => "Ins",
            HotKeysKey.Delete => "Del",
            HotKeysKey.End => "End",
            HotKeysKey.Home => "Home",
            HotKeysKey.ArrowLeft => "←",
            HotKeysKey.ArrowUp => "↑",
            HotKeysKey.ArrowRight => "→",
            HotKeysKey.ArrowDown => "↓",
            HotKeysKey.Num0 => "0",
            HotKeysKey.Num1 => "1",
            HotKeysKey.Num2 => "2",
            HotKeysKey.Num3 => "3",
            HotKeysKey.Num4 => "4",
            HotKeysKey.Num5 => "5",
            HotKeysKey.Num6 => "6",
            HotKeysKey.Num7 => "7",
            HotKeysKey.Num8 => "8",
            HotKeysKey.Num9 => "9",
            HotKeysKey.Multiply => "*",
            HotKeysKey.Add => "+",
            HotKeysKey.Subtract => "-",
            HotKeysKey.Divide => "/",
            HotKeysKey.F1 => "F1",
            HotKeysKey.F2 => "F2",
            HotKeysKey.F3 => "F3",
            HotKeysKey.F4 => "F4",
            HotKeysKey.F5 => "F5",
            HotKeysKey.F6 => "F6",
            HotKeysKey.F7 => "F7",
            HotKeysKey.F8 => "F8",
            HotKeysKey.F9 => "F9",
            HotKeysKey.F10 => "F10",
            HotKeysKey.F11 => "F11",
            HotKeysKey.F12 => "F12",
            HotKeysKey.A => "A",
            HotKeysKey.B => "B",
            HotKeysKey.C => "C",
            HotKeysKey.D => "D",
            HotKeysKey.E => "E",
            HotKeysKey.F => "F",
            HotKeysKey.G => "G",
            HotKeysKey.H => "H",
            HotKeysKey.I => "I",
            HotKeysKey.J => "J",
            HotKeysKey.K => "K",
            HotKeysKey.L => "L",
            HotKeysKey.M => "M",
            HotKeysKey.N => "N",
            HotKeysKey.O => "O",
            HotKeysKey.P => "P",
            HotKeysKey.Q => "Q",
            HotKeysKey.R => "R",
            HotKeysKey.S => "S",
            HotKeysKey.T => "T",
            HotKeysKey.U => "U",
            HotKeysKey.V => "V",
            HotKeysKey.W => "W",
            HotKeysKey.X => "X",
            HotKeysKey.Y => "Y",
            HotKeysKey.Z => "Z",
            HotKeysKey.Shift => "Shift",
            HotKeysKey.Control => "Ctrl",
            HotKeysKey.Alt => "Alt",
            HotKeysKey.Command => "Command",
            _ => "null",
        };
    }

    internal static string GetKeyEventValue(HotKeysKey key)
    {
        // Space becomes a single space, digits and Comma or Period become their characters, and
        // every other key gives its enum member name, e.g. F3 gives "F3" and ArrowUp gives
        // "ArrowUp".
        return key switch
        {
            HotKeysKey.Space => " ",
            HotKeysKey.Num0 => "0",
            HotKeysKey.Num1 => "1",
            HotKeysKey.Num2 => "2",
            HotKeysKey.Num3 => "3",
            HotKeysKey.Num4 => "4",
            HotKeysKey.Num5 => "5",
            HotKeysKey.Num6 => "6",
            HotKeysKey.Num7 => "7",
            HotKeysKey.Num8 => "8",
            HotKeysKey.Num9 => "9",
            HotKeysKey.Comma => ",",
            HotKeysKey.Period => ".",
            _ => key.ToString(),
        };
    }
}
