/*
 * DOM event name strings, lowercase as the browser expects, for scroll, mouse, wheel, blur and
 * focus.
 */
namespace Telvevan.Components.Interops;

public static class JsEventType
{
    public const string SCROLL = "scroll";
    public const string MOUSE_ENTER = "mouseenter";
    public const string MOUSE_LEAVE = "mouseleave";
    public const string WHEEL = "wheel";
    public const string BLUR = "blur";
    public const string FOCUS = "focus";
}
