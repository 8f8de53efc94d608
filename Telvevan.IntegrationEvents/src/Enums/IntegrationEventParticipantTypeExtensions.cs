/*
 * Derives broker names from a participant. The queue name is the kebab-cased enum text, the reply
 * queue appends "-reply", and routing keys join the event name and participant with '|'.
 */
using Telvevan.Common.Extensions;

namespace Telvevan.IntegrationEvents.Enums;

internal static class IntegrationEventParticipantTypeExtensions
{
    public static string ToQueueName(this IntegrationEventParticipantType participantType)
    {
        return participantType.ToString().ToKebabCase();
    }

    public static string ToReplayQueueName(this IntegrationEventParticipantType participantType)
    {
        return participantType.ToString().ToKebabCase() + "-reply";
    }

    public static string ToRoutingKey(this IntegrationEventParticipantType participantType, string eventName)
    {
        // Uses the unconverted enum text, e.g. "OrderPlaced|Accounting"; a flags combination
        // yields "OrderPlaced|Accounting, Configuration".
        return $"{eventName}|{participantType}";
    }
}
