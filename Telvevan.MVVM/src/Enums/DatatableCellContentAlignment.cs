/*
 * Horizontal cell alignment with implicit values, Left being 0 and the default.
 */
namespace Telvevan.MVVM.Enums;

public enum DatatableCellContentAlignment
{
    Left,
    Center,
    Right
}
