/*
 * Three row kinds stored in a single byte: Item, Header, Footer.
 */
namespace Telvevan.Components.Datatable;

public enum HexeDatatableRenderRowType : byte
{
    Item,
    Header,
    Footer
}
