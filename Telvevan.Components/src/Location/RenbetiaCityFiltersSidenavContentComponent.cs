/*
 * Renders the city filter panel as a form bound to the inherited Filters model. The form holds one
 * localized text input that reads and writes Filters.SearchText, which is the only filter this
 * panel edits.
 */
using System.Linq.Expressions;
using Telvevan.Components.Filters;
using Telvevan.Components.Inputs;
using Telvevan.Components.Services;
using Telvevan.MVVM.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Location;

/// <summary>
/// Represents the default implementation for <see cref="CityFiltersViewModel"/>.
/// </summary>
public class RenbetiaCityFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<CityFiltersViewModel>
{

    #region Injected services

    /// <summary>
    /// Looks up the translated label text shown on the search input.
    /// </summary>
    [Inject]
    IStringLocalizer<Resources.Translations> _stringLocalizer { get; set; }

    #endregion

    #region Protected methods

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Sequence numbers 0 to 7 are fixed constants that Blazor uses to match frames between
        // renders, so they must not change from one render to the next.
        __builder.OpenComponent<HexeForm<CityFiltersViewModel>>(0);
        __builder.AddComponentParameter(1, "Model", Filters);
        // The form body is a nested fragment, so its frames are written through a separate
        // builder.
        __builder.AddComponentParameter(2, "RenbetiaFormContents", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<HexeInputText>(3);
            __builder2.AddComponentParameter(4, "Label", (string)_stringLocalizer["Search"]);
            __builder2.AddComponentParameter(5, "Value", Filters.SearchText);
            // Assigns the typed text directly to Filters.SearchText. Passing this as the receiver
            // ties the callback to this component.
            __builder2.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, __value => Filters.SearchText = __value));
            // Points the input at Filters.SearchText as its bound field, alongside the Value and
            // ValueChanged pair.
            __builder2.AddComponentParameter(7, "ValueExpression", (Expression<Func<string>>)(() => Filters.SearchText));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    #endregion

}
