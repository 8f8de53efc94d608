using System;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Services.Toast;

/// <summary>
/// Service responsible for requesting and managing toasts
/// </summary>
public interface IHexeToastService
{
    /// <summary>
    /// Shows a toast with a main text and optional secondary text, with a neutral severity by
    /// default.
    /// </summary>
    void ShowToast(string mainText, string? secondaryText = null, HexeSeverity severity = HexeSeverity.Neutral);

    /// <summary>
    /// Shows a toast with an action button labelled actionText that runs the given action.
    /// </summary>
    void ShowToast(string mainText, string actionText, Action action, string? secondaryText = null, HexeSeverity severity = HexeSeverity.Neutral);
}
