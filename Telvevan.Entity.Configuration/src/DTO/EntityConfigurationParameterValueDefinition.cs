/*
 * Definition-side option; the mapper copies both strings unchanged into the caller-facing option.
 */
namespace Telvevan.Entity.Configuration.DTO;

public class EntityConfigurationParameterValueDefinition
{
	public required string Description { get; init; }
	public required string Value { get; init; }
}
