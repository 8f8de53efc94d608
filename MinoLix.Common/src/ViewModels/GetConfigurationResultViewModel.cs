/*
 * Holds only a configuration status, which can be set only during object initialization.
 */
using MinoLix.Common.Enums;

namespace MinoLix.Common.ViewModels;

public class GetConfigurationResultViewModel
{
    public ConfigurationStatus Status { get; init; }
}
