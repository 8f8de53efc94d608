namespace Telvevan.Device
{
  /// <summary>
  /// Marker for a device configuration: the constraint of IDevice, extended by the network and
  /// credentials configurations.
  /// </summary>
  public interface IDeviceConfiguration
  {
  }
}
