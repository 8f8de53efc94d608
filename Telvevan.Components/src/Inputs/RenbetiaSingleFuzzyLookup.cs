/*
 * Renders a single-value fuzzy lookup: an input container wraps a text input, any extra content a
 * derived class supplies and the loader, and the dropdown follows the container as a sibling.
 * Typing writes into _inputText and then calls OnInputTextChangeInternal, while focus, blur and
 * keydown go to handlers from the base class. Picking a value clears the filters' search text. The
 * four-argument form lets a derived lookup choose its own options type, and the three-argument
 * form fixes that type to HexeFuzzyLookupOptions and only forwards its services.
 */
using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telvevan.Components.Buttons;
using Telvevan.Components.Helpers;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Inputs;

/// <summary>
/// Convenience form that fixes the options type to RenbetiaFuzzyLookupOptions, so callers supply
/// only item, filter and identifier types.
/// </summary>
public class RenbetiaSingleFuzzyLookup<TLookupItem, TFilters, TIdentifier>
    : RenbetiaSingleFuzzyLookup<TLookupItem, TFilters, TIdentifier, HexeFuzzyLookupOptions<TLookupItem, TFilters>>
    where TLookupItem : class, ILookupItem<TIdentifier>
    where TFilters : IFuzzySearchFilter, new()
{
    /// <summary>
    /// Forwards every service unchanged to the full generic form; fixing the options type is all
    /// this form adds.
    /// </summary>
    public RenbetiaSingleFuzzyLookup(IClientApplicationConfiguration applicationConfiguration, IStringLocalizer<Translations> stringLocalizer, HexeNavigationService navigationService, WebServerHttpClient httpClient, IHexeHotKeysService hotKeysService)
        : base(applicationConfiguration, stringLocalizer, navigationService, httpClient, hotKeysService)
    {
    }
}

/// <summary>
/// Full generic form, hidden from IntelliSense, that lets derived lookups such as
/// RenbetiaSingleLookup pick their own options type.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class RenbetiaSingleFuzzyLookup<TLookupItem, TFilters, TIdentifier, TLookupOptions> : HexeLookupComponentBase<TLookupItem, TLookupItem, TFilters, TIdentifier, TLookupOptions>
    where TLookupItem : class, ILookupItem<TIdentifier>
    where TFilters : IFuzzySearchFilter, new()
    where TLookupOptions : IHexeFuzzyLookupOptions<TFilters>
{
    /// <inheritdoc />
    public override string InputElementId { get; } = ComponentHelper.CreateUniqueId("inpsflkp");

    public RenbetiaSingleFuzzyLookup(IClientApplicationConfiguration applicationConfiguration, IStringLocalizer<Translations> stringLocalizer, HexeNavigationService navigationService, WebServerHttpClient httpClient, IHexeHotKeysService hotKeysService)
        : base(applicationConfiguration, stringLocalizer, navigationService, httpClient, hotKeysService)
    {
    }

    /// <summary>
    /// Passed to the input container as its label click handler; stays empty unless a derived class
    /// assigns it, as RenbetiaSingleLookup does in its constructor.
    /// </summary>
    protected internal EventCallback OnLabelClick { get; set; }

    protected internal override void OnValueChanged()
    {
        base.OnValueChanged();

        // Runs after the base handling and clears the search text only when a value is now set, so
        // the filters no longer hold the text typed before the pick; clearing the value leaves the
        // typed text in place.
        if (Options.Filters is IFuzzySearchFilter searchFilter && Value is not null)
        {
            searchFilter.SearchText = null;
        }
    }

    /// <summary>
    /// Null unless a derived class overrides it, and a null fragment passed to AddContent adds
    /// nothing, so the plain fuzzy lookup shows just the input and the loader.
    /// </summary>
    protected internal virtual RenderFragment RenderInputAdditionalContent { get; }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The sequence numbers are fixed literals so the renderer's diff can match the same frames
        // on every render; each number must stay tied to its position when this method is edited.
        __builder.OpenComponent<HexeInputContainer>(0);
        __builder.AddComponentParameter(1, "ChildInputId", InputElementId);
        // The renbetia-lookup class always comes first and caller classes follow after a space; a
        // null Class leaves only a trailing space.
        __builder.AddComponentParameter(2, "Class", $"renbetia-lookup {Class}");
        __builder.AddComponentParameter(3, "Style", Style);
        __builder.AddComponentParameter(4, "Disabled", Disabled);
        __builder.AddComponentParameter(5, "IsReadOnly", IsReadOnly);
        __builder.AddComponentParameter(6, "Label", Label);
        __builder.AddComponentParameter(7, "HelperText", HelperText);
        __builder.AddComponentParameter(8, "FieldIdentifier", FieldIdentifier);
        __builder.AddComponentParameter(9, "IsMandatory", IsMandatory);
        // Wraps whatever OnLabelClick holds at render time, so a handler assigned in a derived
        // constructor is already in place on the first render.
        __builder.AddComponentParameter(10, "OnLabelClick", EventCallback.Factory.Create(this, OnLabelClick));
        __builder.AddAttribute(11, "ChildContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(12, "input");
            __builder2.AddAttribute(13, "id", InputElementId);
            __builder2.AddAttribute(14, "type", "text");
            __builder2.AddAttribute(15, "class", "renbetia-input-root");
            __builder2.AddAttribute(16, "placeholder", Placeholder);
            __builder2.AddAttribute(17, "disabled", Disabled);
            __builder2.AddAttribute(18, "readonly", IsReadOnly);
            __builder2.AddAttribute(19, "tabindex", TabIndex);
            __builder2.AddAttribute(20, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, EventHelper.AsNonRenderingEventHandler<FocusEventArgs>(OnFocusInternal)));
            __builder2.AddAttribute(21, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, EventHelper.AsNonRenderingEventHandler<FocusEventArgs>(OnBlurInternalAsync)));
            __builder2.AddAttribute(22, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnInputKeyDownInternal));
            // Default keydown handling is prevented only while _preventDefault is true when the
            // input renders, so a change to that flag takes effect from the next render.
            __builder2.AddEventPreventDefaultAttribute(23, "onkeydown", _preventDefault);
            __builder2.AddAttribute(24, "value", _inputText);
            // The binder stores the typed text in _inputText before OnInputTextChangeInternal
            // runs, so that handler already sees the new text.
            __builder2.AddAttribute(25, "oninput", EventCallback.Factory.CreateBinder<string>(this, __value =>
            {
                _inputText = __value;
                OnInputTextChangeInternal();
            }, _inputText));
            // Marks value as the attribute this oninput event updates, so the renderer treats the
            // text the browser already shows as the element's current value when diffing.
            __builder2.SetUpdatesAttributeName("value");
            __builder2.CloseElement();

            __builder2.AddContent(27, RenderInputAdditionalContent);

            __builder2.AddContent(29, RenderLoader);
        }));
        // _inputContainerRef is assigned once the container has rendered and is null before the
        // first render.
        __builder.AddComponentReferenceCapture(30, __value => _inputContainerRef = (HexeInputContainer)__value);
        __builder.CloseComponent();

        // The dropdown is added after the container, not inside its child content.
        __builder.AddContent(32, RenderDropdown);
    }
}
