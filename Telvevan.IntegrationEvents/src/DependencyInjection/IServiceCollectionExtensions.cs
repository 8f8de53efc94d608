/*
 * Entry point of the setup. It runs the configure callback, requires a participant type, settles a
 * unique client name, and registers the options instance as a singleton. It then returns the
 * builder that AddReceiver and AddPublisher extend.
 */
using Telvevan.Common.ShortUniqueId;
using Telvevan.IntegrationEvents.Enums;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Json.Serialization.Metadata;

namespace Telvevan.IntegrationEvents.DependencyInjection;

public static class IServiceCollectionExtensions
{
    public static IIntegrationEventsBuilder AddIntegrationEventsCore(this IServiceCollection services, IConfiguration configuration, Action<IntegrationEventsOptions>? configure = null)
    {
        var options = new IntegrationEventsOptions();
        configure?.Invoke(options);

        // Unspecified is the zero default, so leaving ParticipantType unset in configure throws
        // here.
        if (options.ParticipantType == IntegrationEventParticipantType.Unspecified)
        {
            throw new Exception("'ParticipantType' option must be set in order to work with integration events.");
        }

        // The client name is first taken from the service.instance.id entry of this
        // comma-separated key=value list. For example, "service.name=api,
        // service.instance.id=pod-7" splits and trims to "service.instance.id=pod-7", and removing
        // the key and leading '=' leaves "pod-7".
        var resourceAttributes = configuration["OTEL_RESOURCE_ATTRIBUTES"];

        if (!string.IsNullOrEmpty(resourceAttributes))
        {
            var atts = resourceAttributes.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

            foreach (var att in atts)
            {
                if (att.StartsWith("service.instance.id"))
                {
                    options.EventBusOptions.UniqueClientName = att.Replace("service.instance.id", null).TrimStart('=');
                    break;
                }
            }
        }

        // With no such entry, or an empty value, the name falls back to the lowercased participant
        // name plus six random characters, e.g. "accounting-" and six more. A flags combination
        // gives names like "accounting, configuration-…".
        if (string.IsNullOrEmpty(options.EventBusOptions.UniqueClientName))
        {
            var auId = ShortUniqueIdGenerator.SharedAlphaNumberLower.Value.GenerateRandom(6);
            options.EventBusOptions.UniqueClientName = $"{options.ParticipantType.ToString().ToLowerInvariant()}-{auId}";
        }

        services.AddSingleton(options);

        return new IntegrationEventsBuilder(services, configuration, options);
    }
}
