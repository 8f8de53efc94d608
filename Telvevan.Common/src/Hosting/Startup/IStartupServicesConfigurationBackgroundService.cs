/*
 * A hosted service for the generic host that also exposes a completion flag and a task that
 * callers can await.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

namespace Telvevan.Common.Hosting.Startup;

public interface IStartupServicesConfigurationBackgroundService : IHostedService {

	bool					IsCompleted				{ get; }
	Task					CompleteTask			{ get; }

} //interface IStartupServicesConfigurationBackgroundService
