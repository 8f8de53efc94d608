/*
 * Requires each item type to supply, as a static abstract method, its display column definitions
 * built from the formatting configuration and a localizer; it is callable only through a type
 * parameter constrained to this interface.
 */
using Telvevan.MVVM.Models;
using Microsoft.Extensions.Localization;

namespace Telvevan.MVVM.Abstractions;

public interface IEntityDisplayableColumns<TItem>
{
    static abstract List<EntityDisplayableColumnDefinition<TItem>> GetDisplayColumnsDefinitions(IApplicationConfiguration applicationConfiguration,
        IStringLocalizer stringLocalizer);
}
