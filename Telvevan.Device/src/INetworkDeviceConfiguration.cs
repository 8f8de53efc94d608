/*
 * Configuration holding a device's IP address, which only this assembly can set.
 */
using System.Net;

namespace Telvevan.Device
{
  public interface INetworkDeviceConfiguration : IDeviceConfiguration
  {
    public IPAddress IPAddress { get; internal set; }
  }
}
