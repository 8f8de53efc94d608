/*
 * Carries a device's id, type, optional subtype, IP and MAC addresses, and raw configuration
 * values as plain data.
 */
using Telvevan.Device.Enums;

namespace ZalsaTro.Shared.ViewModels;

public class DeviceConfigurationDataViewModel
{
    public int DeviceId { get; set; }
    public DeviceType Type { get; set; }
    public int? SubType { get; set; }
    public string IpAddress { get; set; }
    public string MacAddress { get; set; }
    /// <summary>
    /// Starts as an empty array, not null.
    /// </summary>
    public EntityConfigurationRawValueViewModel[] ConfigurationValues { get; set; } = Array.Empty<EntityConfigurationRawValueViewModel>();
}
