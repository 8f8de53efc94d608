/*
 * Names the RabbitMQ container image; Image joins Registry, Repository and Tag.
 */
namespace Telvevan.IntegrationEvents.EventBus.RabbitMQ;

public static class RabbitMQContainerConstants
{
    public const string Registry = "docker.io";
    public const string Repository = "library/rabbitmq";
    public const string Tag = "4.2";
    public const string Image = "docker.io/library/rabbitmq:4.2";
}
