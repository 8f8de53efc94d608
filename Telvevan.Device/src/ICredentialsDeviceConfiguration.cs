/*
 * Configuration carrying a username and password that only this assembly can set.
 */
namespace Telvevan.Device
{
  public interface ICredentialsDeviceConfiguration : IDeviceConfiguration
  {
    public string Username { get; internal set; }
    public string Password { get; internal set; }
  }
}
