/*
 * Supplies the sidenav content for picking a single currency. On initialization it appends two
 * columns to the inherited datatable configuration. On render it shows a filterable datatable that
 * pulls its rows through the inherited items provider and uses
 * CurrencyFiltersSidenavContentComponent as its filter panel. The rendered table instance is kept
 * in _datatable.
 */
using Telvevan.Components.Datatable;
using Telvevan.Components.Inputs;
using Telvevan.MVVM.Models;
using Telvevan.MVVM.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using IStringLocalizer = Microsoft.Extensions.Localization.IStringLocalizer;

namespace Telvevan.Components.Currency
{
    public class CurrencyLookupSidenavContentComponent : HexeSingleLookupDatatableSidenavContentComponentBase<CurrencyLookupItemViewModel, CurrencyFiltersViewModel, string>
    {
        [Inject]
        private IStringLocalizer<Resources.Translations> _stringLocalizer { get; set; }

        protected override void OnInitialized()
        {
            // The base call comes first, so the inherited setup runs before the currency columns
            // are added to _datatableConfiguration.
            base.OnInitialized();

            // The Code column shows the currency Id and the Name column shows its name, at widths
            // of 30% and 70%, which together fill the table. Each Apply call closes one definition
            // so the chain can go on to the next.
            _datatableConfiguration.ColumnDefinitions.AddRange(HexeDatatableColumnDefinitionBuilder<CurrencyLookupDatatableColumnId, CurrencyLookupItemViewModel>
                .Create()
                .AddDefinition(new EntityDisplayableColumnDefinition<CurrencyLookupItemViewModel>
                    {
                        Id = 1,
                        Title = _stringLocalizer["Code"],
                        Width = "30%",
                        StringValue = context => context.Id
                    }
                ).Apply()
                .AddDefinition(new EntityDisplayableColumnDefinition<CurrencyLookupItemViewModel>
                    {
                        Id = 2,
                        Title = _stringLocalizer["Name"],
                        Width = "70%",
                        StringValue = context => context.Name
                    }
                ).Apply()
                .Build()
            );
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<HexeFilterableDatatable<string, CurrencyLookupItemViewModel, CurrencyFiltersViewModel, CurrencyFiltersSidenavContentComponent>>(0);
            __builder.AddComponentParameter(1, "Name", "CurrencyLookup");
            __builder.AddComponentParameter(2, "ItemsProvider", (HexeDatatableItemsProvider<CurrencyLookupItemViewModel, CurrencyFiltersViewModel>)_datatableItemsProvider);
            __builder.AddComponentParameter(3, "Configuration", _datatableConfiguration);
            // Blazor fills component references only after the table has rendered, so _datatable
            // stays null until the first render completes.
            __builder.AddComponentReferenceCapture(4, value => _datatable = (HexeFilterableDatatable<string, CurrencyLookupItemViewModel, CurrencyFiltersViewModel, CurrencyFiltersSidenavContentComponent>)value);
            __builder.CloseComponent();
        }
    }
}
