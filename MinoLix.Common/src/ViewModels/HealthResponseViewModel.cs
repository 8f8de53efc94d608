/*
 * Holds a status string and a version string, both required and fixed after initialization.
 */
namespace MinoLix.Common.ViewModels;

public class HealthResponseViewModel
{
    public required string Status { get; init; }
    public required string Version { get; init; }
}
