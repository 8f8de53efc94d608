/*
 * Supplies the base for nation lookup options. Both entity routes return null, and the obsolete
 * parameterless constructor turns DisableEditCreateEntity on, matching those null routes.
 */
using Telvevan.Components.Inputs;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Components.Location;

/// <summary>
/// Base class for the nation lookup options.
/// </summary>
public abstract class NationLookupOptionsBase : HexeLookupOptions<NationLookupItemViewModel, NationFiltersViewModel>
{

	/// <inheritdoc />
	public override string? GetCreateEntityRoute(string[] args) => null;

	/// <inheritdoc />
	public override string? GetEditEntityRoute(NationLookupItemViewModel item) => null;

	#region Obsolete constructor

	/// <inheritdoc />
	[Obsolete("Use IHexeLookupOptionsFactory.Create() method instead.")]
	public NationLookupOptionsBase()
		: base()
	{
		// This is assigned after base() has run, so it takes precedence over any default the base
		// constructor set.
		DisableEditCreateEntity = true;
	}

	#endregion

}
