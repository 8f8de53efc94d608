/*
 * Numbered configuration states; zero is Unknown, matching the enum default.
 */
namespace MinoLix.Common.Enums;

public enum ConfigurationStatus
{
    Unknown = 0,
    Paired = 1,
    ToConfigure = 2,
}
