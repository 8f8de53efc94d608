/*
 * Attribute for event classes that names the participant flags meant to receive them; it can be
 * repeated and is not inherited.
 */
using Telvevan.IntegrationEvents.Enums;

namespace Telvevan.IntegrationEvents.Annotations;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
public class IntegrationEventParticipantReceiversAttribute(IntegrationEventParticipantType receivers) : Attribute
{
    public IntegrationEventParticipantType Receivers { get; } = receivers;
}
