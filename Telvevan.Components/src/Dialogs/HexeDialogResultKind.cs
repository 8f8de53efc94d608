/*
 * Three dialog result kinds; Positive is 0 and so the default.
 */
namespace Telvevan.Components.Dialogs;

public enum HexeDialogResultKind
{
    Positive,
    Neutral,
    Negative,
}
