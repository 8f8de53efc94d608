/*
 * Lists the device kinds, numbered from 1, so the enum default 0 has no named member.
 */
namespace Telvevan.Device.Enums
{
    public enum DeviceType
    {
        MinoLix = 1,
        FiscalPrinter = 2
    }
}
