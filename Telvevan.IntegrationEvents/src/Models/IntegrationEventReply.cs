using Telvevan.IntegrationEvents.Enums;

namespace Telvevan.IntegrationEvents.Models;

/// <summary>
/// The replies gathered for one targeted event: the delivery tags still to acknowledge and the
/// participants that replied, combined as flags.
/// </summary>
internal class IntegrationEventReply
{
    public Guid IntegrationEventId { get; init; }
    public List<ulong> DeliveryTags { get; set; } = [];
    public IntegrationEventParticipantType ParticipantType { get; set; }
}
