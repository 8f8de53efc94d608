/*
 * Delegate type for callbacks that receive a progress message string.
 */
namespace Telvevan.Components.Dialogs;

internal delegate void OnProgressDialogUpdate(string message);
