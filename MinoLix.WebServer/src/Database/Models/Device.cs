using Telvevan.Device.Enums;

namespace MinoLix.WebServer.Database.Models
{
    public class Device
    {
        /// <summary>
        /// The id ZalsaTro gives the device, so it is never generated here.
        /// </summary>
        public int DeviceId { get; set; }

        public DeviceType Type { get; set; }

        /// <summary>
        /// For a fiscal printer, the <see cref="FiscalPrinterDeviceType"/> value.
        /// </summary>
        public int? SubType { get; set; }

        public string? IpAddress { get; set; }

        public string? MacAddress { get; set; }

        public List<DeviceConfigurationValue> ConfigurationValues { get; set; } = [];
    }
}
