/*
 * Base for items placed on the planner. Each subclass must supply an id, an optional row
 * identifier, a date range and primary text for the active visualization. Every other hook has a
 * neutral default: null secondary text and colors, no icons, no links to other items, and
 * draggable, so a subclass overrides only what it changes.
 */
using Telvevan.Common.Models;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Planner;

public abstract class HexePlannerItemBase<TIdentifier, TRowIdentifier>
	where TRowIdentifier : struct
{
	public abstract TIdentifier Id { get; }

	public abstract TRowIdentifier? RowIdentifier { get; }

	public abstract DateRange Period { get; }

	public abstract string GetPrimaryText(IClientApplicationConfiguration applicationConfiguration, HexePlannerDefinition visualizationDefinition);

	public virtual string? GetSecondaryText(IClientApplicationConfiguration applicationConfiguration, HexePlannerDefinition visualizationDefinition)
	{
		return null;
	}

	public virtual string? GetPrimaryColor(IClientApplicationConfiguration applicationConfiguration, HexePlannerDefinition visualizationDefinition)
	{
		return null;
	}

	public virtual string? GetSecondaryColor(IClientApplicationConfiguration applicationConfiguration, HexePlannerDefinition visualizationDefinition)
	{
		return null;
	}

	public virtual string? GetForegroundColor(IClientApplicationConfiguration applicationConfiguration)
	{
		return null;
	}

	public virtual IEnumerable<HexePlannerItemIcon> GetIcons(IClientApplicationConfiguration applicationConfiguration)
	{
		return [];
	}

	public virtual string? GetTopBarColor(IClientApplicationConfiguration applicationConfiguration)
	{
		return null;
	}

	/// <summary>
	/// Reports no link for any item passed in unless a subclass overrides it.
	/// </summary>
	public virtual bool IsLinkedItem(HexePlannerItemBase<TIdentifier, TRowIdentifier> item)
	{
		return false;
	}

	/// <summary>
	/// Returns true for every item unless a subclass overrides it to keep particular items from
	/// being dragged.
	/// </summary>
	public virtual bool IsItemDraggable()
	{
		return true;
	}
}
