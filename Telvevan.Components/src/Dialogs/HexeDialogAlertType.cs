/*
 * Four alert kinds: Success, Error, Warning and Info, values 0 to 3.
 */
namespace Telvevan.Components.Dialogs;

public enum HexeDialogAlertType
{
    Success,
    Error,
    Warning,
    Info
}
