/*
 * Publishing contract, registered as startup-configurable. Callers can publish to the default
 * receivers or to chosen ones. Inside the assembly, it also exposes the replies received, keyed by
 * Guid, and a way to confirm a batch of them.
 */
using Telvevan.Common.Hosting.Startup;
using Telvevan.IntegrationEvents.Enums;
using Telvevan.IntegrationEvents.Models;
using System.Collections.Concurrent;

namespace Telvevan.IntegrationEvents.Abstractions;

public interface IIntegrationEventPublisher : IStartupConfigurable
{
    internal ConcurrentDictionary<Guid, IntegrationEventReply> IntegrationEventRepliesReceived { get; }
    internal Task ConfirmIntegrationEventRepliesAsync(IntegrationEventReply[] integrationEventReplies, CancellationToken cancellationToken);
    Task PublishAsync(IntegrationEvent integrationEvent, CancellationToken cancellationToken);
    /// <summary>
    /// receivers is a flags value, so several participants can be combined with bitwise OR.
    /// </summary>
    Task PublishAsync(IntegrationEvent integrationEvent, IntegrationEventParticipantType receivers, CancellationToken cancellationToken);
}
