/*
 * Shared string constants for the new-entity segment and the copy parameter name.
 */
namespace Telvevan.Components.Shared;

public class RoutingConstants
{
    public const string NEW_ENTITY_ENDPOINT = "new";

    public const string COPY_PARAMETER_NAME = "copy";
}
