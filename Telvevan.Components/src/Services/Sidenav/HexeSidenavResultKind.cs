namespace Telvevan.Components.Services.Sidenav;

/// <summary>
/// Possible result of a sidenav instance, used for lookups
/// </summary>
public enum HexeSidenavResultKind
{
    /// <summary>
    /// Confirm positive value
    /// </summary>
    Positive,

    /// <summary>
    /// Confirm negative value
    /// </summary>
    /// <remarks>
    /// Used also when clicking close button
    /// </remarks>
    Negative,
}
