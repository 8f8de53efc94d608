using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.BottomAppBar;

public partial class HexeBottomAppBar
{
	[Parameter, EditorRequired]
	public required string Height { get; set; }

	/// <summary>
	/// Content of the app bar. Pipe any items to the appbar using <see cref="HexeBottomAppBarItem"/>
	/// </summary>
	[Parameter]
	public required RenderFragment ChildContent { get; set; }

	/// <summary>
	/// The app bar items. Add them to any component or page using <see cref="HexeBottomAppBarDefinition"/>
	/// </summary>
	private readonly List<HexeBottomAppBarDefinition> _appBarItems = [];

	/// <summary>
	/// Items register themselves here, and the re-render is needed because the bar draws them
	/// outside their own render tree.
	/// </summary>
	internal void AddItem(HexeBottomAppBarDefinition toolbarAction)
	{
		_appBarItems.Add(toolbarAction);
		StateHasChanged();
	}

	/// <summary>
	/// Called when an item is disposed, so its content leaves the bar with the page that owned it.
	/// </summary>
	internal void RemoveItem(HexeBottomAppBarDefinition toolbarAction)
	{
		_appBarItems.Remove(toolbarAction);
		StateHasChanged();
	}

	internal void UpdateItemChanges()
	{
		StateHasChanged();
	}
}
