/*
 * Supplies the base for city lookup options. Both entity routes return null, and the obsolete
 * parameterless constructor sets DisableEditCreateEntity to true, so no create or edit route is
 * offered.
 */
using Telvevan.Components.Inputs;
using Telvevan.MVVM.Enums;
using Telvevan.MVVM.ViewModels;

namespace Telvevan.Components.Location;

/// <summary>
/// Base class for the city lookup options.
/// </summary>
public abstract class CityLookupOptionsBase : HexeLookupOptions<CityLookupItemViewModel, CityFiltersViewModel, CityLookupAdditionalEntityMask>
{

    /// <inheritdoc />
    public override string? GetCreateEntityRoute(string[] args) => null;

    /// <inheritdoc />
    public override string? GetEditEntityRoute(CityLookupItemViewModel item) => null;

	#region Obsolete constructor

	/// <inheritdoc />
	[Obsolete("Use IHexeLookupOptionsFactory.Create() method instead.")]
	public CityLookupOptionsBase()
		: base()
	{
		// This runs after base(), so it overrides any value the base constructor gave this flag.
		// It matches the null routes returned above.
		DisableEditCreateEntity = true;
	}

	#endregion

}
