using Telvevan.Common.Hosting.Startup;
using Telvevan.IntegrationEvents.Abstractions;
using Telvevan.IntegrationEvents.DependencyInjection;
using Telvevan.IntegrationEvents.Models;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Telvevan.IntegrationEvents.EventBus;

/// <summary>
/// Every publisher Interval, and only while holding the replica lock when one is set, acknowledges
/// the replies received so far, BatchSize events at most per round. Republishing events that still
/// lack replies would need a store of the published events, which this library does not declare.
/// </summary>
internal sealed partial class IntegrationEventRepliesConfirmationService(
    IServiceProvider serviceProvider,
    IIntegrationEventPublisher publisher,
    IStartupServicesConfigurationBackgroundService startupServicesConfiguration,
    IntegrationEventsOptions options,
    ILogger<IntegrationEventRepliesConfirmationService> logger) : BackgroundService
{
    protected override async Task ExecuteAsync(CancellationToken cancellationToken)
    {
        // The publisher's channel exists only once the startup configuration has run.
        await startupServicesConfiguration.CompleteTask.WaitAsync(cancellationToken);

        using var timer = new PeriodicTimer(options.PublisherOptions.Interval);

        while (await timer.WaitForNextTickAsync(cancellationToken))
        {
            try
            {
                await ConfirmRepliesAsync(cancellationToken);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                Log.ConfirmRepliesError(logger, ex);
            }
        }
    }

    private async Task ConfirmRepliesAsync(CancellationToken cancellationToken)
    {
        IAsyncDisposable? lockReleaser = null;

        if (options.AcquireReplicaLock is not null)
        {
            (var acquired, lockReleaser) = await options.AcquireReplicaLock(serviceProvider, cancellationToken);

            if (!acquired)
                return;
        }

        await using (lockReleaser)
        {
            // Copies, so that replies arriving meanwhile stay in the publisher for the next round.
            var replies = publisher.IntegrationEventRepliesReceived.Values
                .Take(options.PublisherOptions.BatchSize)
                .Select(reply => new IntegrationEventReply
                {
                    IntegrationEventId = reply.IntegrationEventId,
                    ParticipantType = reply.ParticipantType,
                    DeliveryTags = [.. reply.DeliveryTags]
                })
                .ToArray();

            if (replies.Length > 0)
                await publisher.ConfirmIntegrationEventRepliesAsync(replies, cancellationToken);
        }
    }

    private static partial class Log
    {
        [LoggerMessage(Level = LogLevel.Error, Message = "An error occurred while confirming the received integration event replies")]
        public static partial void ConfirmRepliesError(ILogger logger, Exception ex);
    }
}
