/*
 * Lists the kinds of interop bundle a code element can be tagged as.
 */
namespace Telvevan.Components.Annotations;

public enum HexeInteropBundleType
{
    Core,
    Plugin,
    FFI,
}
