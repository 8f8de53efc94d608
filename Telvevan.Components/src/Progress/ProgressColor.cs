using System;

namespace Telvevan.Components.Progress;

/// <summary>
/// Represents the possible color options for progress.
/// </summary>
public enum ProgressColor
{
    /// <summary>
    /// Default color for progress that represents a neutral state or a placeholder.
    /// </summary>
    Neutral,

    /// <summary>
    /// Color used to represent a primary or active state.
    /// </summary>
    Primary,

    /// <summary>
    /// Color used to represent a successful operation or positive feedback.
    /// </summary>
    Success,

    /// <summary>
    /// Color used to denote a warning or potential issue that requires attention.
    /// </summary>
    Warning,

    /// <summary>
    /// Color indicating an error or critical action.
    /// </summary>
    Danger,

    /// <summary>
    /// Color used to represent a light or subtle state.
    /// </summary>
    Light,

    /// <summary>
    /// Color used to indicate an accent or high-contrast state.
    /// </summary>
    Contrast
}
