/*
 * Component contract carrying a settable dialog instance reference.
 */
namespace Telvevan.Components.Dialogs;

public interface IHexeDialogComponent
{
    public HexeDialogInstance DialogInstance { get; set; }
}
