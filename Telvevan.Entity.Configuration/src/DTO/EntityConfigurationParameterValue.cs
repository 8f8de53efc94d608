/*
 * One selectable option of a parameter: display text plus stored string.
 */
namespace Telvevan.Entity.Configuration.DTO;

public class EntityConfigurationParameterValue
{
	public required string Description { get; init; }
	public required string Value { get; init; }
}
