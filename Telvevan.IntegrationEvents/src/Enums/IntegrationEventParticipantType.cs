namespace Telvevan.IntegrationEvents.Enums;

/// <summary>
/// A flags enum with powers of two, so values combine into one receivers mask. Every new member
/// needs the next unused power of two.
/// </summary>
[Flags]
public enum IntegrationEventParticipantType
{
    /// <summary>
    /// Unspecified participant type.
    /// </summary>
    Unspecified = 0,

    /// <summary>
    /// Accounting service application.
    /// </summary>
    Accounting = 1,

    /// <summary>
    /// Configuration service application.
    /// </summary>
    Configuration = 2,

    /// <summary>
    /// Analytics service application.
    /// </summary>
    Analytics = 4,

    /// <summary>
    /// Has no summary, unlike the other members.
    /// </summary>
    Exchange = 8,

    /// <summary>
    /// Identity service application.
    /// </summary>
    Identity = 16,

    /// <summary>
    /// Logging service application.
    /// </summary>
    Logging = 32,

    /// <summary>
    /// PrimeEntry service application.
    /// </summary>
    PrimeEntry = 64,

    /// <summary>
    /// Registry service application.
    /// </summary>
    Registry = 128,

    /// <summary>
    /// ZalsaTro service application.
    /// </summary>
    ZalsaTro = 256,

    /// <summary>
    /// Property service application.
    /// </summary>
    Property = 512,

    /// <summary>
    /// ZalsaTro web server application.
    /// </summary>
    ZalsaTroWebServer = 1024,

    /// <summary>
    /// Reservation service application.
    /// </summary>
    Reservation = 2048,

    /// <summary>
    /// Machine learning service application.
    /// </summary>
    MachineLearning = 4096
}
