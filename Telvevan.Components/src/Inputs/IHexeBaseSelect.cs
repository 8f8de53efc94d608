/*
 * Select host contract: items add themselves, remove themselves and report visibility changes.
 */
namespace Telvevan.Components.Inputs;

internal interface IHexeBaseSelect<TItem>
{
    string AddItem(HexeSelectItem<TItem> item);

    void RemoveItem(HexeSelectItem<TItem> item);

    void OnItemVisibilityChange(HexeSelectItem<TItem> item);
}
