namespace Telvevan.Components.Shared;

/// <summary>
/// Generic server severity
/// </summary>
/// <remarks>
/// Default value is <see cref="Neutral"/>
/// </remarks>
public enum HexeSeverity
{
    /// <summary>
    /// No predominant severity
    /// </summary>
    Neutral,
    /// <summary>
    /// Neutral is the first member and so the default value.
    /// </summary>
    Info,
    Success,
    Warning,
    Danger,
}
