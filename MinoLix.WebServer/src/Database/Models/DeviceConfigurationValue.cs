/*
 * One configuration value row of a device, tied to that device by DeviceId and the Device
 * navigation.
 */
using Telvevan.Entity.Configuration.Database.Models;

namespace MinoLix.WebServer.Database.Models
{
    public class DeviceConfigurationValue : EntityConfigurationValueEntityBase
    {
        public int DeviceConfigurationValueId { get; set; }

        public int DeviceId { get; set; }

        public Device Device { get; set; } = null!;
    }
}
