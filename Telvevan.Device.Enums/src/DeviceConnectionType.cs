/*
 * Lists the ways a device can be reached; Network, value 0, is the only one.
 */
namespace Telvevan.Device.Enums
{
    public enum DeviceConnectionType
    {
        Network = 0
    }
}
