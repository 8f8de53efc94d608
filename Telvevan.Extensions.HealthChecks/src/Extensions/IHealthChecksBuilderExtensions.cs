/*
 * Registers health checks by name, adding each registration only when none with that name,
 * compared case-insensitively, is present. The test runs inside an options callback, so it happens
 * when HealthCheckServiceOptions is built, not at this call.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace Telvevan.Extensions.HealthChecks.Extensions;

/// <summary>
/// Health check registrations that add a check only when none with the same name is registered yet.
/// </summary>
public static class IHealthChecksBuilderExtensions
{
	/// <summary>
	/// A null failureStatus leaves the failure status to the health check service's default.
	/// </summary>
	public static IHealthChecksBuilder TryAddHealthCheck(this IHealthChecksBuilder builder, string name, Func<HealthCheckResult> check, IEnumerable<string>? tags = null)
		=> builder.TryAddHealthCheckRegistration(new HealthCheckRegistration(name, _ => new DelegateHealthCheck(check), failureStatus: null, tags));

	public static IHealthChecksBuilder TryAddHealthCheckRegistration(this IHealthChecksBuilder builder, HealthCheckRegistration registration)
	{
		builder.Services.Configure<HealthCheckServiceOptions>(options =>
		{
			// Sees only registrations added by option callbacks that ran before this one.
			if (!options.Registrations.Any(r => string.Equals(r.Name, registration.Name, StringComparison.OrdinalIgnoreCase)))
			{
				options.Registrations.Add(registration);
			}
		});

		return builder;
	}

	/// <summary>
	/// Runs the delegate synchronously and wraps its result in a completed task.
	/// </summary>
	private sealed class DelegateHealthCheck(Func<HealthCheckResult> check) : IHealthCheck
	{
		public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
			=> Task.FromResult(check());
	}
}
