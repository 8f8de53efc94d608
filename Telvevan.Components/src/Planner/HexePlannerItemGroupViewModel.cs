/*
 * Extends the MVVM group view model with planner styling: a secondary-line icon and description
 * plus background and foreground colors.
 */
using Telvevan.Components.Icons;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Components.Planner;

public class HexePlannerItemGroupViewModel : ItemGroupViewModel
{
	public HexeIconName SecondaryLineIcon { get; set; }

	public string? BackgroundColor { get; set; }

	public string? ForegroundColor { get; set; }

	public string? SecondaryLineDescription { get; set; }

	/// <summary>
	/// Copies only the group id, key data, parent id and description; the secondary-line and color
	/// properties stay at their defaults and must be set on the result afterwards.
	/// </summary>
	public static HexePlannerItemGroupViewModel FromItemGroupViewModel(ItemGroupViewModel itemGroupViewModel)
	{
		return new()
		{
			GroupId = itemGroupViewModel.GroupId,
			GroupKeyData = itemGroupViewModel.GroupKeyData,
			ParentGroupId = itemGroupViewModel.ParentGroupId,
			Description = itemGroupViewModel.Description,
		};
	}
}
