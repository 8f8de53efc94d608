/*
 * Contract for one asynchronous configuration step that accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Telvevan.Common.Hosting.Startup;

public interface IStartupConfigurable {

	Task			ConfigureAsync		(CancellationToken cancellationToken);

} //interface IStartupConfigurable
