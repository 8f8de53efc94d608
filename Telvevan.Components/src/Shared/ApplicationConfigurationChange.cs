/*
 * Handler signature for configuration changes; the flags argument can combine several kinds.
 */
namespace Telvevan.Components.Shared;

public delegate void ApplicationConfigurationChange(ClientApplicationConfigurationChangeType changeType);
