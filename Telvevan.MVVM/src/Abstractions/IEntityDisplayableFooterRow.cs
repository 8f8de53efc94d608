/*
 * Requires each item type to supply, as a static abstract method, its footer row definitions; it
 * is callable only through a type parameter constrained to this interface.
 */
using Telvevan.MVVM.Models;
using Microsoft.Extensions.Localization;

namespace Telvevan.MVVM.Abstractions;

public interface IEntityDisplayableFooterRow<TItem>
{
    static abstract List<EntityDisplayableFooterRowDefinition<TItem>> GetDisplayFooterRowDefinitions(IApplicationConfiguration applicationConfiguration,
        IStringLocalizer stringLocalizer);
}
