/*
 * Contract for a job run as one asynchronous call that accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Telvevan.Common.Hosting.Schedulers;

public interface IScheduler {

	Task			ExecuteAsync		(CancellationToken cancellationToken);

} //interface IScheduler
