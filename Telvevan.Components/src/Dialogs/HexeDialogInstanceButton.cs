/*
 * Mutable state of one dialog button, set from options and changed through the dialog instance's
 * setters.
 */
using Telvevan.Components.Buttons;

namespace Telvevan.Components.Dialogs;

internal class HexeDialogInstanceButton
{
    public string? Text { get; set; }
    public ButtonVariant Variant { get; set; }
    public ButtonColor Color { get; set; }

    public bool IsDisabled { get; set; }
    public bool IsHidden { get; set; }
}
