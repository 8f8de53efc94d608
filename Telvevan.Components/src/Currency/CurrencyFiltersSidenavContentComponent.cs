/*
 * Renders the filter panel for currency lookups: a form whose model is the inherited Filters
 * object, holding one text input labelled with the localized "Search" string. The input shows
 * Filters.SearchText and writes each edit straight back to it, so the filters object is both the
 * form model and the bound value.
 */
using System.Linq.Expressions;
using Telvevan.Components.Filters;
using Telvevan.Components.Inputs;
using Telvevan.MVVM.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using IStringLocalizer = Microsoft.Extensions.Localization.IStringLocalizer;

namespace Telvevan.Components.Currency
{
    public class CurrencyFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<CurrencyFiltersViewModel>
    {
        [Inject]
        private IStringLocalizer<Resources.Translations> _stringLocalizer { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<HexeForm<CurrencyFiltersViewModel>>(0);
            __builder.AddComponentParameter(1, "Model", Filters);
            __builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<HexeInputText>(3);
                __builder2.AddComponentParameter(4, "Label", (string)_stringLocalizer["Search"]);
                __builder2.AddComponentParameter(5, "Value", Filters.SearchText);
                // The callback's receiver is this component, so Blazor re-renders it after
                // SearchText is assigned. The ValueExpression below names the same property, which
                // lets the form link the input to that field.
                __builder2.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Filters.SearchText = value));
                __builder2.AddComponentParameter(7, "ValueExpression", (Expression<Func<string>>)(() => Filters.SearchText));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
