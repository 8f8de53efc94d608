/*
 * Renders the address editor as a HexeForm bound to Address: an address text input, a city lookup,
 * then a div holding postal code, province and nation. Each field binds two ways through
 * Value/ValueChanged/ValueExpression and writes straight into Address. Each field's component
 * reference is captured into a field that ValidateAddress later uses to attach error messages, so
 * those references exist only after a first render. Choosing a city runs OnAddressCityChanged,
 * which fills or clears postal code, nation, province and city name, and the nation lookup stays
 * locked while a city is set.
 */
using System;
using System.Linq.Expressions;
using Telvevan.Components.Inputs;
using Telvevan.Components.Layout;
using Telvevan.MVVM.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Location
{
    public partial class HexeLocationAddress
    {
        /// <summary>
        /// The render tree is built by hand, and the sequence numbers are fixed constants that let
        /// the diff match frames between renders, so each number must stay unique and keep its
        /// place when fields are added or moved.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // StartTabIndex is an int?, so if it is null each tabIndex++ stays null and every
            // field gets a null TabIndex; with 5, Address gets 5, City 6, PostalCode 7, Province 8
            // and Nation 9.
            var tabIndex = StartTabIndex;

            builder.OpenComponent<HexeForm<AddressViewModel>>(0);
            // Address must be non-null before the first render, because the field bindings below
            // read its members directly.
            builder.AddComponentParameter(1, "Value", Address);
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(formBuilder =>
            {
                formBuilder.OpenComponent<HexeContainer>(3);
                // A null or empty Layout falls back to the default responsive layout string.
                formBuilder.AddComponentParameter(4, "Layout", !string.IsNullOrEmpty(Layout) ? Layout : "row-wrap|gt~lg@row|lt~sm@column");
                formBuilder.AddComponentParameter(5, "Class", "gap-x-8");
                formBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(containerBuilder =>
                {
                    // A null PreAdditionalContent makes the ?. yield null, so nothing is rendered
                    // ahead of the fields.
                    containerBuilder.AddContent(7, PreAdditionalContent?.Invoke(Address));
                    containerBuilder.AddMarkupContent(8, "\n\n        ");

                    containerBuilder.OpenComponent<HexeInputText>(9);
                    containerBuilder.AddComponentParameter(10, "Label", (string)_stringLocalizer["Address"]);
                    // The post-increment gives this field the current value and advances the
                    // counter for the next one, which keeps the tab order equal to the order of
                    // the fields.
                    containerBuilder.AddComponentParameter(11, "TabIndex", tabIndex++);
                    containerBuilder.AddComponentParameter(12, "Disabled", Disabled);
                    containerBuilder.AddComponentParameter(13, "Class", "flex-50");
                    containerBuilder.AddComponentParameter(14, "IsMandatory", true);
                    containerBuilder.AddComponentParameter(15, "Value", Address.Address);
                    containerBuilder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Address.Address = value));
                    // ValueExpression tells the form which model member the input edits, which it
                    // uses to link validation messages to this field.
                    containerBuilder.AddComponentParameter(17, "ValueExpression", (Expression<Func<string>>)(() => Address.Address));
                    // The captured reference lets ValidateAddress add the empty and max-length
                    // address errors to this input.
                    containerBuilder.AddComponentReferenceCapture(18, value => _addressInputRef = (HexeInputText)value);
                    containerBuilder.CloseComponent();
                    containerBuilder.AddMarkupContent(19, "\n\n        ");

                    containerBuilder.OpenComponent<RenbetiaSingleLookup<RenbetiaCityLookupSidenavContentComponent, CityLookupItemViewModel, CityFiltersViewModel, int>>(20);
                    containerBuilder.AddComponentParameter(21, "Options", CityLookupOptions);
                    containerBuilder.AddComponentParameter(22, "Label", (string)_stringLocalizer["City"]);
                    containerBuilder.AddComponentParameter(23, "TabIndex", tabIndex++);
                    containerBuilder.AddComponentParameter(24, "Class", "flex-50");
                    containerBuilder.AddComponentParameter(25, "Disabled", Disabled);
                    containerBuilder.AddComponentParameter(26, "ToStringFunc", (Func<CityLookupItemViewModel, string>)(location => location.Name));
                    containerBuilder.AddComponentParameter(27, "IsMandatory", true);
                    // Typed text is kept in CityName apart from the selected City, so a city typed
                    // without a lookup match still counts: ValidateAddress checks CityName only
                    // when City is null.
                    containerBuilder.AddComponentParameter(28, "InputText", Address.CityName);
                    containerBuilder.AddComponentParameter(29, "InputTextChanged", EventCallback.Factory.Create<string>(this, value => Address.CityName = value));
                    containerBuilder.AddComponentParameter(30, "Value", Address.City);
                    containerBuilder.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<CityLookupItemViewModel>(this, value =>
                    {
                        Address.City = value;
                        // The assignment must come first, because OnAddressCityChanged reads
                        // Address.City to copy its postal code, nation, province and name, or to
                        // clear all four when the selection is null.
                        OnAddressCityChanged();
                    }));
                    containerBuilder.AddComponentParameter(32, "ValueExpression", (Expression<Func<CityLookupItemViewModel>>)(() => Address.City));
                    // ItemTemplate shows each lookup entry through GetDescription, while
                    // ToStringFunc above puts only Name into the input.
                    containerBuilder.AddAttribute(33, "ItemTemplate", (RenderFragment<CityLookupItemViewModel>)(context => itemBuilder =>
                    {
                        itemBuilder.AddContent(34, context.GetDescription());
                    }));
                    containerBuilder.AddComponentReferenceCapture(35, value => _cityLookupRef = (RenbetiaSingleLookup<RenbetiaCityLookupSidenavContentComponent, CityLookupItemViewModel, CityFiltersViewModel, int>)value);
                    containerBuilder.CloseComponent();
                    containerBuilder.AddMarkupContent(36, "\n\n        ");

                    containerBuilder.OpenElement(37, "div");
                    containerBuilder.AddAttribute(38, "class", "d-flex flex-row flex-40 align-end gap-x-8");

                    containerBuilder.OpenComponent<HexeInputText>(39);
                    containerBuilder.AddComponentParameter(40, "Label", (string)_stringLocalizer["PostalCode"]);
                    containerBuilder.AddComponentParameter(41, "TabIndex", tabIndex++);
                    containerBuilder.AddComponentParameter(42, "Disabled", Disabled);
                    containerBuilder.AddComponentParameter(43, "Class", "flex-40");
                    // Postal code is mandatory only when the nation's ISOCode is "IT"; a null
                    // Nation yields false, and ValidateAddress applies the same condition.
                    containerBuilder.AddComponentParameter(44, "IsMandatory", Address.Nation?.ISOCode == "IT");
                    containerBuilder.AddComponentParameter(45, "Value", Address.PostalCode);
                    containerBuilder.AddComponentParameter(46, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Address.PostalCode = value));
                    containerBuilder.AddComponentParameter(47, "ValueExpression", (Expression<Func<string>>)(() => Address.PostalCode));
                    containerBuilder.AddComponentReferenceCapture(48, value => _postalCodeInputRef = (HexeInputText)value);
                    containerBuilder.CloseComponent();
                    containerBuilder.AddMarkupContent(49, "\n\n            ");

                    containerBuilder.OpenComponent<HexeInputText>(50);
                    containerBuilder.AddComponentParameter(51, "Label", (string)_stringLocalizer["Province"]);
                    containerBuilder.AddComponentParameter(52, "TabIndex", tabIndex++);
                    containerBuilder.AddComponentParameter(53, "Disabled", Disabled);
                    containerBuilder.AddComponentParameter(54, "Class", "flex-30");
                    // Province follows the same rule as the postal code: mandatory only for an
                    // "IT" nation.
                    containerBuilder.AddComponentParameter(55, "IsMandatory", Address.Nation?.ISOCode == "IT");
                    containerBuilder.AddComponentParameter(56, "Value", Address.ProvinceISOCode);
                    containerBuilder.AddComponentParameter(57, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Address.ProvinceISOCode = value));
                    containerBuilder.AddComponentParameter(58, "ValueExpression", (Expression<Func<string>>)(() => Address.ProvinceISOCode));
                    containerBuilder.AddComponentReferenceCapture(59, value => _provinceInputRef = (HexeInputText)value);
                    containerBuilder.CloseComponent();
                    containerBuilder.AddMarkupContent(60, "\n\n            ");

                    containerBuilder.OpenComponent<RenbetiaSingleLookup<RenbetiaNationLookupSidenavContentComponent, NationLookupItemViewModel, NationFiltersViewModel, int>>(61);
                    containerBuilder.AddComponentParameter(62, "Options", NationLookupOptions);
                    containerBuilder.AddComponentParameter(63, "Class", "flex-30");
                    containerBuilder.AddComponentParameter(64, "Label", (string)_stringLocalizer["Nation"]);
                    containerBuilder.AddComponentParameter(65, "TabIndex", tabIndex++);
                    // While a city is selected, the nation comes from that city through
                    // OnAddressCityChanged, so the lookup stays locked; clearing the city sets
                    // Nation to null and unlocks it.
                    containerBuilder.AddComponentParameter(66, "Disabled", Disabled || Address.City is not null);
                    containerBuilder.AddComponentParameter(67, "IsMandatory", true);
                    containerBuilder.AddComponentParameter(68, "Value", Address.Nation);
                    containerBuilder.AddComponentParameter(69, "ValueChanged", EventCallback.Factory.Create<NationLookupItemViewModel>(this, value => Address.Nation = value));
                    containerBuilder.AddComponentParameter(70, "ValueExpression", (Expression<Func<NationLookupItemViewModel>>)(() => Address.Nation));
                    containerBuilder.AddComponentReferenceCapture(71, value => _nationLookupRef = (RenbetiaSingleLookup<RenbetiaNationLookupSidenavContentComponent, NationLookupItemViewModel, NationFiltersViewModel, int>)value);
                    containerBuilder.CloseComponent();

                    // Closes the div that groups postal code, province and nation in one flex row.
                    containerBuilder.CloseElement();
                    containerBuilder.AddMarkupContent(72, "\n\n        ");
                    // PostAdditionalContent receives the same Address instance after all fields,
                    // and renders nothing when it is null.
                    containerBuilder.AddContent(73, PostAdditionalContent?.Invoke(Address));
                }));
                formBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
