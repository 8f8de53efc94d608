/*
 * Closing states numbered 0 to 2, with Open as the default value.
 */
namespace Telvevan.MVVM.Enums;

public enum ClosingStatus
{
    Open = 0,
    PartiallyClosed = 1,
    Closed = 2
}
