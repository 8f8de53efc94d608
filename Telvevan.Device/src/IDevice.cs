/*
 * Generic contract for devices, typed by their configuration: connection kind, connection test,
 * reset, and an assembly-internal step that applies and validates a configuration, reporting the
 * outcome as a Result.
 */
using Telvevan.Common.Models;
using Telvevan.Device.Enums;
using System.Threading;
using System.Threading.Tasks;

namespace Telvevan.Device
{
  public interface IDevice<TConfiguration> where TConfiguration : IDeviceConfiguration
  {
		public DeviceConnectionType ConnectionType { get; }

		public Task<Result> TestConnectionAsync(CancellationToken cancellationToken);

    public Task<Result> ResetAsync(CancellationToken cancellationToken);

		internal Result SetAndValidateConfiguration(TConfiguration configuration);
	}
}
