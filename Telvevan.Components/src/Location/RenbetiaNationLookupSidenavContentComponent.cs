/*
 * Shows a single-choice nation lookup as a filterable datatable. OnInitialized appends two columns
 * to the inherited _datatableConfiguration: ISO code and name. BuildRenderTree passes that
 * configuration and the inherited items provider to the datatable. It uses
 * RenbetiaNationFiltersSidenavContentComponent as the filter panel.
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
/// Represents the default implementation for the <see cref="NationLookupOptionsBase"/>.
/// </summary>
public class RenbetiaNationLookupSidenavContentComponent : HexeSingleLookupDatatableSidenavContentComponentBase<NationLookupItemViewModel, NationFiltersViewModel, int>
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
		// Base setup runs first. AddRange appends these columns, so any definitions already
		// present are kept.
		base.OnInitialized();
		// The widths fill the row: 30 + 70 = 100 percent. Each Id is the column enum value cast to
		// int.
		_datatableConfiguration.ColumnDefinitions.AddRange(HexeDatatableColumnDefinitionBuilder<NationLookupDatatableColumnId, NationLookupItemViewModel>
			.Create()
			.AddDefinition(new EntityDisplayableColumnDefinition<NationLookupItemViewModel>()
			{
				Id = (int)NationLookupDatatableColumnId.ISOCode,
				Title = _stringLocalizer["Code"],
				Width = "30%",
				StringValue = context => context.ISOCode
			})
			.Apply()
			.AddDefinition(new EntityDisplayableColumnDefinition<NationLookupItemViewModel>()
			{
				Id = (int)NationLookupDatatableColumnId.Name,
				Title = _stringLocalizer["Nation"],
				Width = "70%",
				StringValue = context => context.Name
			})
			.Apply().Build());
	}

	/// <inheritdoc />
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<HexeFilterableDatatable<int, NationLookupItemViewModel, NationFiltersViewModel, RenbetiaNationFiltersSidenavContentComponent>>(0);
		// The fixed name NationLookup keeps this table distinct from the city lookup table, which
		// is named CityLookup.
		__builder.AddComponentParameter(1, "Name", "NationLookup");
		// The cast gives the inherited provider the parameter type this datatable expects.
		__builder.AddComponentParameter(2, "ItemsProvider", (HexeDatatableItemsProvider<NationLookupItemViewModel, NationFiltersViewModel>)_datatableItemsProvider);
		__builder.AddComponentParameter(3, "Configuration", _datatableConfiguration);
		// This reference is filled only after rendering, so _datatable is null until the first
		// render completes.
		__builder.AddComponentReferenceCapture(4, __value => _datatable = (HexeFilterableDatatable<int, NationLookupItemViewModel, NationFiltersViewModel, RenbetiaNationFiltersSidenavContentComponent>)__value);
		__builder.CloseComponent();
	}

	#endregion

}
