using System.CodeDom.Compiler;
using Telvevan.Components.Annotations;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Inputs;
using Telvevan.Components.Layout;
using Telvevan.Components.Resources;
using Telvevan.Components.Services;
using Telvevan.MVVM.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using R3;

namespace Telvevan.Components.Location;

/// <summary>
/// HexeLocationAddress component for a HexeForm. It edits the address, city, postal code, province and nation of an address.
/// The ValidateAddress method must be called before the address is accepted.
/// </summary>
[OptimizeSetParameters]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public partial class HexeLocationAddress : ComponentBase
{
    private readonly IStringLocalizer<Translations> _stringLocalizer;
    private HexeInputText _addressInputRef = default!;
    private HexeInputText _provinceInputRef = default!;
    private HexeInputText _postalCodeInputRef = default!;
    private RenbetiaSingleLookup<RenbetiaNationLookupSidenavContentComponent, NationLookupItemViewModel, NationFiltersViewModel, int> _nationLookupRef = default!;
    private RenbetiaSingleLookup<RenbetiaCityLookupSidenavContentComponent, CityLookupItemViewModel, CityFiltersViewModel, int> _cityLookupRef = default!;

    /// <summary>
    /// Initializes a new instance of the <see cref="HexeLocationAddress"/> class.
    /// </summary>
    /// <param name="stringLocalizer">The localizer of the component texts.</param>
    public HexeLocationAddress(IStringLocalizer<Translations> stringLocalizer)
    {
        _stringLocalizer = stringLocalizer;
    }

    /// <summary>
    /// Gets or sets the pre layout additional content of the component.
    /// </summary>
    [Parameter]
    public RenderFragment<AddressViewModel>? PreAdditionalContent { get; set; }
    
    /// <summary>
    /// Gets or sets the post layout additional content of the component.
    /// </summary>
    [Parameter]
    public RenderFragment<AddressViewModel>? PostAdditionalContent { get; set; }
    
    /// <summary>
    /// Gets or sets the address edited by the component.
    /// </summary>
    [Parameter]
    public AddressViewModel? Address { get; set; }
         
    /// <summary>
    /// Gets or sets whether the component is disabled.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; } = false;
    
    /// <summary>
    /// Gets or sets the firts tab index of the component. Subsequent tab index will be incremented by one. If not set, the tab index will not be set.
    /// </summary>
    [Parameter]
    public int? StartTabIndex { get; set; }
    
    /// <summary>
    /// Gets or sets the on address validation. If it returns false, the form is not valid.
    /// </summary>
    [Parameter]
    public Func<AddressViewModel, bool>? OnAddressValidation { get; set; }

    /// <summary>
    /// Gets or sets the city lookup options.
    /// </summary>
    [Parameter, EditorRequired]
    public CityLookupOptionsBase CityLookupOptions { get; set; } = default!;

    /// <summary>
    /// Gets or sets the nation lookup options.
    /// </summary>
    [Parameter, EditorRequired]
    public NationLookupOptionsBase NationLookupOptions { get; set; } = default!;

    /// <summary>
    /// Gets or sets the layout of the component.
    /// </summary>
    [Parameter]
    public string? Layout { get; set; }

    private void OnAddressCityChanged()
    {
        if (Address.City is null)
        {
            Address.PostalCode = null;
            Address.Nation = null;
            Address.ProvinceISOCode = null;
            Address.CityName = null;
        }
        else
        {
            Address.PostalCode = Address.City.PostalCode;
            Address.Nation = Address.City.Nation;
            Address.ProvinceISOCode = Address.City.ProvinceISOCode;
            Address.CityName = Address.City.Name;
        }
    }

    /// <summary>
    /// Validate the component.
    /// </summary>
    /// <returns>True if the component is valid.</returns>
    public bool ValidateAddress()
    {
        var componentsAreValid = true;

        if (this.OnAddressValidation is not null)
        {
            componentsAreValid = this.OnAddressValidation(this.Address);
        }

        if (string.IsNullOrEmpty(this.Address.Address))
        {
            _addressInputRef.AddAdditionalValidationErrorMessage(_stringLocalizer["EmptyAddressError"]);
            componentsAreValid = false;
        }

        if (this.Address.Address?.Length > 200)
        {
            _addressInputRef.AddAdditionalValidationErrorMessage(_stringLocalizer["MaxLengthAddressError"]);
            componentsAreValid = false;
        }

        if (string.IsNullOrEmpty(this.Address.ProvinceISOCode))
        {
            if (this.Address.Nation?.ISOCode == "IT")
            {
                _provinceInputRef.AddAdditionalValidationErrorMessage(_stringLocalizer["EmptyProvinceError"]);
                componentsAreValid = false;
            }
        }
        
        if (this.Address.ProvinceISOCode?.Length > 3)
        {
            _provinceInputRef.AddAdditionalValidationErrorMessage(_stringLocalizer["MaxLengthProvinceError"]);
            componentsAreValid = false;
        }
        
        if (string.IsNullOrEmpty(this.Address.PostalCode))
        {
            if (this.Address.Nation?.ISOCode == "IT")
            {
                _postalCodeInputRef.AddAdditionalValidationErrorMessage(_stringLocalizer["EmptyPostalCodeError"]);
                componentsAreValid = false;
            }
        }

        if (this.Address.PostalCode?.Length > 10)
        {
            _postalCodeInputRef.AddAdditionalValidationErrorMessage(_stringLocalizer["MaxLengthPostalCodeError"]);
            componentsAreValid = false;
        }

        if (this.Address.Nation is null)
        {
            _nationLookupRef.AddAdditionalValidationErrorMessage(_stringLocalizer["EmptyNationError"]);
            componentsAreValid = false;
        }

        if (this.Address.City is null)
        {
            if (string.IsNullOrEmpty(this.Address.CityName))
            {
                _cityLookupRef.AddAdditionalValidationErrorMessage(_stringLocalizer["EmptyCityError"]);
                componentsAreValid = false;
            }
        }

        if (this.Address.City is null)
        {
            if (this.Address.CityName?.Length > 200)
            {
                _cityLookupRef.AddAdditionalValidationErrorMessage(_stringLocalizer["MaxLengthCityError"]);
                componentsAreValid = false;
            }
        }        
        
        return componentsAreValid;
    }

    /// <summary>
    /// Called when a dialog result is requested. The address is validated when the OK result is requested.
    /// </summary>
    /// <param name="requestedResult">The requested dialog result.</param>
    /// <returns>True if the dialog can be closed with the requested result.</returns>
    public Task<bool> OnDialogResultRequestedAsync(HexeDialogResultKind requestedResult)
    {
        return requestedResult == HexeDialogResultKind.Positive ? Task.FromResult(ValidateAddress()) : Task.FromResult(true);
    }

    /// <summary>
    /// Gets the address edited by the component.
    /// </summary>
    /// <returns>The edited address.</returns>
    public AddressViewModel GetResult()
    {
        return this.Address;
    }
}
