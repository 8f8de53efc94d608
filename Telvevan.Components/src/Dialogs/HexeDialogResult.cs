/*
 * Pairs the kind of result a dialog closed with and optional data.
 */
namespace Telvevan.Components.Dialogs;

public class HexeDialogResult<T>
{
    public HexeDialogResultKind Kind { get; set; }
    public T? Data { get; set; }
}
