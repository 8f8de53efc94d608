/*
 * DOM scroll behavior keywords: auto, smooth and instant.
 */
namespace Telvevan.Components.Interops;

public static class JsScrollBehavior
{
    public const string AUTO = "auto";
    public const string SMOOTH = "smooth";
    public const string INSTANT = "instant";
}
