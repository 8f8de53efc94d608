/*
 * Exposes the footer row definitions a datatable configuration supplies.
 */
namespace Telvevan.Components.Datatable;

internal interface IHexeDatatableConfigurationFooterDefinitions
{
    IEnumerable<IHexeDatatableFooterRowDefinition> FooterRowDefinitions { get; }
}
