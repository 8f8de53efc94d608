/*
 * Caller settings for a dialog. Width is ignored when IsFullScreen is true. A button with empty
 * Text keeps the positive button visible but hides the neutral or negative one. A null Text hides
 * any of them.
 */
using Telvevan.Components.Buttons;

namespace Telvevan.Components.Dialogs;

public class HexeDialogOptions
{
    public string Width { get; set; } = "600px";
    public string? Title { get; set; } = null;
    public bool HideTitleBar { get; set; } = false;
    public bool IsolateNegativeButton { get; set; } = false;
    public HexeDialogOptionsButton PositiveButton { get; set; }
    public HexeDialogOptionsButton NeutralButton { get; set; }
    public HexeDialogOptionsButton NegativeButton { get; set; }
    public bool IsFullScreen { get; set; } = false;
}
public record HexeDialogOptionsButton
{
    public string Text { get; init; } = string.Empty;
    public ButtonVariant? Variant { get; init; } = null;
    public ButtonColor? Color { get; init; } = null;
}
