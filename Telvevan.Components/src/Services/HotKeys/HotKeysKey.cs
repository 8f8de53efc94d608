/*
 * Lists the keys a hotkey can bind: control keys, symbols, navigation keys, arrows, digits,
 * operators, function keys, letters and modifiers.
 */
using System;

namespace Telvevan.Components.Services.HotKeys;

/// <summary>
/// Enum of keys for <see cref="IHexeHotKeysService"/>
/// </summary>
public enum HotKeysKey
{
    /// <summary>
    /// Values are implicit and sequential from zero, so inserting a member shifts every later
    /// value; append new keys at the end if stored numbers must stay stable.
    /// </summary>
    Backspace,
    Space,
    Tab,
    Enter,
    Escape,

    // symbols
    Hyphen,
    Comma,
    Period,
    SingleQuote,
    Slash,
    BackSlash,
    SquareBracketLeft,
    SquareBracketRight,

    // keywords
    PageUp,
    PageDown,
    Insert,
    Delete,
    End,
    Home,

    // arrows
    ArrowLeft,
    ArrowUp,
    ArrowRight,
    ArrowDown,

    // numbers
    Num0,
    Num1,
    Num2,
    Num3,
    Num4,
    Num5,
    Num6,
    Num7,
    Num8,
    Num9,

    // operators
    Multiply,
    Add,
    Subtract,
    Divide,

    // Function keys
    F1,
    F2,
    F3,
    F4,
    F5,
    F6,
    F7,
    F8,
    F9,
    F10,
    F11,
    F12,
    F13,
    F14,
    F15,
    F16,
    F17,
    F18,
    F19,

    // Characters
    A,
    B,
    C,
    D,
    E,
    F,
    G,
    H,
    I,
    J,
    K,
    L,
    M,
    N,
    O,
    P,
    Q,
    R,
    S,
    T,
    U,
    V,
    W,
    X,
    Y,
    Z,

    // Extra
    Shift,
    Control,
    Alt,
    Command
}
