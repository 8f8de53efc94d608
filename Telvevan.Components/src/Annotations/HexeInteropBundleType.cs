/*
 * Defines two bundle kinds, Core (0) and Full (1).
 */
namespace Telvevan.Components.Annotations;

public enum HexeInteropBundleType
{
    Core,
    Full,
}
