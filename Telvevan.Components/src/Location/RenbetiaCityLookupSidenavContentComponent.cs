/*
 * Shows a single-choice city lookup as a filterable datatable. OnInitialized appends five columns
 * to the inherited _datatableConfiguration: name, postal code, province, region and nation.
 * BuildRenderTree then passes that configuration and the inherited _datatableItemsProvider to the
 * datatable. It uses RenbetiaCityFiltersSidenavContentComponent as the filter panel and stores the
 * rendered table in _datatable.
 */
using Telvevan.Components.Datatable;
using Telvevan.Components.Inputs;
using Telvevan.MVVM.Models;
using Telvevan.MVVM.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Location;

/// <summary>
/// Represents the default implementation for the <see cref="CityLookupOptionsBase"/>.
/// </summary>
public class RenbetiaCityLookupSidenavContentComponent : HexeSingleLookupDatatableSidenavContentComponentBase<CityLookupItemViewModel, CityFiltersViewModel, int>
{

	#region Injected services

	/// <summary>
	/// Supplies the translated column titles.
	/// </summary>
	[Inject]
	IStringLocalizer<Resources.Translations> _stringLocalizer { get; set; }

	#endregion

	#region Protected methods

	/// <inheritdoc />
	protected override void OnInitialized()
	{
		// Base setup runs first. The columns below are appended to ColumnDefinitions with
		// AddRange, so any entries already there are kept.
		base.OnInitialized();
		// The widths add up to the full row: 50 + 10 + 20 + 20 + 10 = 100 percent. Each Id is the
		// column enum value cast to int. The nation column shows the nation's ISO code and gives
		// null when Nation is null.
		_datatableConfiguration.ColumnDefinitions.AddRange(HexeDatatableColumnDefinitionBuilder<CityLookupDatatableColumnId, CityLookupItemViewModel>
			.Create()
			.AddDefinition(new EntityDisplayableColumnDefinition<CityLookupItemViewModel>()
			{
				Id = (int)CityLookupDatatableColumnId.Name,
				Title = _stringLocalizer["Name"],
				Width = "50%",
				StringValue = context => context.Name
			})
			.Apply()
			.AddDefinition(new EntityDisplayableColumnDefinition<CityLookupItemViewModel>()
			{
				Id = (int)CityLookupDatatableColumnId.PostalCode,
				Title = _stringLocalizer["PostalCode"],
				Width = "10%",
				StringValue = context => context.PostalCode
			})
			.Apply()
			.AddDefinition(new EntityDisplayableColumnDefinition<CityLookupItemViewModel>()
			{
				Id = (int)CityLookupDatatableColumnId.Province,
				Title = _stringLocalizer["Province"],
				Width = "20%",
				StringValue = context => context.ProvinceName
			})
			.Apply()
			.AddDefinition(new EntityDisplayableColumnDefinition<CityLookupItemViewModel>()
			{
				Id = (int)CityLookupDatatableColumnId.Region,
				Title = _stringLocalizer["Region"],
				Width = "20%",
				StringValue = context => context.RegionName
			})
			.Apply()
			.AddDefinition(new EntityDisplayableColumnDefinition<CityLookupItemViewModel>()
			{
				Id = (int)CityLookupDatatableColumnId.Nation,
				Title = _stringLocalizer["Nation"],
				Width = "10%",
				StringValue = context => context.Nation?.ISOCode
			})
			.Apply().Build());
	}

	/// <inheritdoc />
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<HexeFilterableDatatable<int, CityLookupItemViewModel, CityFiltersViewModel, RenbetiaCityFiltersSidenavContentComponent>>(0);
		// The fixed name CityLookup keeps this table distinct from the nation lookup table, which
		// is named NationLookup.
		__builder.AddComponentParameter(1, "Name", "CityLookup");
		// The cast gives the inherited provider the exact parameter type that this datatable
		// expects.
		__builder.AddComponentParameter(2, "ItemsProvider", (HexeDatatableItemsProvider<CityLookupItemViewModel, CityFiltersViewModel>)_datatableItemsProvider);
		__builder.AddComponentParameter(3, "Configuration", _datatableConfiguration);
		// Blazor sets this reference only after the component has rendered, so _datatable is still
		// null during OnInitialized.
		__builder.AddComponentReferenceCapture(4, __value => _datatable = (HexeFilterableDatatable<int, CityLookupItemViewModel, CityFiltersViewModel, RenbetiaCityFiltersSidenavContentComponent>)__value);
		__builder.CloseComponent();
	}

	#endregion

}
