using Telvevan.Components.Annotations;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Inputs;
using Telvevan.MVVM.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Location;

/// <summary>
/// Hexecore component that allows to view and edit <see cref="AddressViewModel"/>.
/// </summary>
[OptimizeSetParameters]
public partial class RenbetiaLocationAddressDialogContent : RenbetiaDialogContentComponentBase, IHexeDialogContentWithResult<AddressViewModel>, IHexeDialogResultRequestHandler
{
	#region Private members declaration

	/// <summary>
	/// Captured in the render tree below and null until the first render has completed.
	/// </summary>
	HexeLocationAddress _locationAddressRef;
	AddressViewModel _editAddressModel;

	#endregion

	#region Auto implementented properties

	/// <summary>
	/// Additional contents injected before the information of the <see cref="RenbetiaLocationAddress"/> content.
	/// Receives the <see cref="AddressViewModel"/>.
	/// </summary>
	[Parameter]
	public RenderFragment<AddressViewModel>? PreAdditionalContent { get; set; }

	/// <summary>
	/// Additional contents injected after the information of the <see cref="RenbetiaLocationAddress"/> content.
	/// Receives the <see cref="AddressViewModel"/>.
	/// </summary>
	[Parameter]
	public RenderFragment<AddressViewModel>? PostAdditionalContent { get; set; }

	/// <summary>
	/// The address by default.
	/// </summary>
	[Parameter]
	public AddressViewModel Address { get; set; }

	/// <summary>
	/// Function that allows to validate the address.
	/// </summary>
	[Parameter]
	public Func<AddressViewModel, bool>? OnAddressValidation { get; set; }

	/// <summary>
	/// Gets or sets the city lookup options.
	/// </summary>
	[Parameter, EditorRequired]
	public CityLookupOptionsBase CityLookupOptions { get; set; }

	/// <summary>
	/// Gets or sets the nation lookup options.
	/// </summary>
	[Parameter, EditorRequired]
	public NationLookupOptionsBase NationLookupOptions { get; set; }

	#endregion

	#region IHexeDialogContentWithResult implementation

	/// <inheritdoc />
	public Task<bool> OnDialogResultRequestedAsync(HexeDialogResultKind requestedResult)
	{
		// Only a confirm request is gated; cancel or any other result lets the dialog close at
		// once. On confirm the dialog closes only if the inner address component reports a valid
		// address, and it stays open when no reference has been captured yet.
		if (requestedResult != HexeDialogResultKind.Positive)
			return Task.FromResult(true);
		// In this specific case, we are not going to check whether the model is valid or not.
		return Task.FromResult(_locationAddressRef?.ValidateAddress() ?? false);
	}

	/// <inheritdoc />
	public AddressViewModel? GetResult() => _editAddressModel;

	#endregion

	#region Protected methods

	/// <inheritdoc />
	protected override void OnInitialized()
	{
		base.OnInitialized();
		// The dialog edits a shallow copy made with a with-expression, so replacing a property on
		// the copy does not touch the caller's Address until GetResult is read. A null Address
		// fails here.
		_editAddressModel = Address with { };
	}

	/// <inheritdoc />
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		// Sequence numbers must stay fixed and unique per call, since the renderer diffs frames by
		// them.
		__builder.OpenComponent<HexeLocationAddress>(0);
		__builder.AddComponentParameter(1, "Address", _editAddressModel);
		__builder.AddComponentParameter(2, "NationLookupOptions", NationLookupOptions);
		__builder.AddComponentParameter(3, "OnAddressValidation", OnAddressValidation);
		__builder.AddComponentParameter(4, "PostAdditionalContent", PostAdditionalContent);
		__builder.AddComponentParameter(5, "PreAdditionalContent", PreAdditionalContent);
		__builder.AddComponentParameter(6, "CityLookupOptions", CityLookupOptions);
		// The dialog always shows the address fields stacked in a column, whatever the caller
		// passes.
		__builder.AddComponentParameter(7, "Layout", "column");
		// Keeps the reference used by OnDialogResultRequestedAsync to validate before confirming.
		__builder.AddComponentReferenceCapture(8, __value => _locationAddressRef = (HexeLocationAddress)__value);
		__builder.CloseComponent();
	}

	#endregion

}
