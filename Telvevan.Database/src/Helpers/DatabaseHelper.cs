/*
 * Prepares a database in its own service scope: it resolves the logger and context, creates the
 * database if absent, then applies migrations if a migration manager is registered. Both steps run
 * under a wait-and-retry policy, and the creation result flows to the migration step through a
 * captured local. The scope is disposed even when a step throws.
 */
using System.Data.Common;
using Telvevan.Database.Abstractions;
using Telvevan.Database.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Polly;

namespace Telvevan.Database.Helpers;

public static class DatabaseHelper
{
	private const Int32 RETRY_MAX_COUNT = 3;

	public static async Task SetupDbContextAsync<TContext>(IServiceProvider serviceProvider)
		where TContext : DbContext
	{
		// You can only retrieve your db context from a Service Scope. Once out of that scope, db context is no longer usable.
		AsyncServiceScope serviceScope = serviceProvider.CreateAsyncScope();

		try
		{
			IServiceProvider scopedServiceProvider = serviceScope.ServiceProvider;
		
			ILogger<TContext> logger = scopedServiceProvider.GetRequiredService<ILogger<TContext>>();
			TContext context = scopedServiceProvider.GetRequiredService<TContext>();

			// By default only DbExceptions whose IsTransient flag is true are retried; any other
			// exception propagates on the first attempt.
			PolicyBuilder policyBuilder = Policy
				.Handle<DbException>(exception => exception.IsTransient);

			IRetryPolicyHandler? retryPolicyHandler = scopedServiceProvider.GetService<IRetryPolicyHandler>();
			if (retryPolicyHandler != null)
			{
				// A registered handler replaces the default builder entirely, so its own exception
				// filter decides what is retried.
				policyBuilder = retryPolicyHandler.GetBuilder();
			}

			String contextName = typeof(TContext).Name;
			// Set by the creation step, overwritten on each retry, then passed to migrations.
			Boolean isDatabaseJustCreated = false;
			await ExecuteUnderRetryPolicyAsync(
				policyBuilder,
				action: async () =>
				{
					isDatabaseJustCreated = await context.Database.EnsureCreatedAsync();
					if (isDatabaseJustCreated)
					{
						logger.LogInformation("[{context}] Database created.", contextName);
					}
					else
					{
						logger.LogInformation("[{context}] Database already exists.", contextName);
					}
				},
				logger: logger,
				contextName: contextName);

			IDatabaseMigrationManager<TContext>? contextMigration = scopedServiceProvider.GetService<IDatabaseMigrationManager<TContext>>();
			if (contextMigration != null)
			{
				await ExecuteUnderRetryPolicyAsync(
					policyBuilder, 
					action: async () => await contextMigration.ApplyMigrationsAsync(isDatabaseJustCreated, CancellationToken.None),
					logger: logger,
					contextName: contextName);
			}
		}
		finally
		{
			await serviceScope.DisposeAsync();
		}
	}

	private static Task ExecuteUnderRetryPolicyAsync(PolicyBuilder policyBuilder, Func<Task> action, ILogger logger, String contextName)
	{
		// A fresh policy is built from the builder on each call; retryAttempt starts at 1, so the
		// waits are 2, 4 and 8 seconds across the three retries, and the exception from the fourth
		// failed attempt reaches the caller.
		return policyBuilder
				.WaitAndRetryAsync(
					retryCount: RETRY_MAX_COUNT,
					sleepDurationProvider: retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)),
					onRetry: (exception, timeSpan, retry, context) =>
					{
						logger.LogWarning(exception, "[{context}] Exception {exceptionType} with message {message} detected on attempt {retry} of {retries}.",
							contextName,
							exception.GetType().Name,
							exception.Message,
							retry,
							RETRY_MAX_COUNT);
					})
				.ExecuteAsync(action);
	}
}
