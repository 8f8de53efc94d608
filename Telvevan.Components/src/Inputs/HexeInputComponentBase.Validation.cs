using Telvevan.Components.Annotations;
using Telvevan.Components.Interops;
using Telvevan.Validation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.CodeDom.Compiler;

namespace Telvevan.Components.Inputs;

public abstract partial class HexeInputComponentBase : ComponentBase
{
    /// <summary>
    /// validation message store
    /// </summary>
    protected ValidationMessageStore? _validationMessageStore;

    [CascadingParameter] protected EditContext? EditContext { get; set; }

    /// <summary>
    /// field identifier if it is exist
    /// </summary>
    protected internal FieldIdentifier FieldIdentifier { get; private set; }

    [ObserveParameterChange(nameof(EditContext))] 
    private void OnEditContextChanged(EditContext? oldValue)
    {
        // A null context leaves the previous FieldIdentifier and message store untouched.
        if (EditContext is not null)
        {
            FieldIdentifier = new FieldIdentifier(EditContext.Model, GetFieldNameFromValueExpression());
            // The old store belongs to the previous EditContext; clearing it removes its messages
            // there, and a new store is created lazily for the new context.
            _validationMessageStore?.Clear();
            _validationMessageStore = null;
        }
    }

    /// <summary>
    /// Adds an additional validation error message to the editor component.
    /// </summary>
    public void AddAdditionalValidationErrorMessage(string errorMessage)
    {
        if (EditContext is null) return;
        // Created only on first use, for the current EditContext.
        _validationMessageStore ??= new(EditContext);
        // Uses FieldIdentifier, so messages attach to the field set when the EditContext last
        // changed.
        _validationMessageStore.Add(FieldIdentifier, errorMessage);
        NotifyEditContextFieldChanged();
    }

    /// <summary>
    /// Clears the all errors of the editor component.
    /// </summary>
    public void ClearAdditionalValidationErrorMessage()
    {
        // Nothing was ever added, so there is no change to report to the form.
        if (_validationMessageStore is null) return;
        _validationMessageStore?.Clear();
        NotifyEditContextFieldChanged();
    }

    /// <summary>
    /// input element id
    /// </summary>
    public abstract string InputElementId { get; }

    /// <summary>
    /// Focus on the element
    /// </summary>
    /// <param name="preventScroll">
    /// A Boolean value. When it's <see langword="false"/> (default) the element un focus then focus again so the
    /// browser scrolls the element into the view otherwise if it is <see langword="true"/>, the browser doesn't scroll the element into the
    /// view.
    /// </param>
    public void Focus(bool preventScroll = false)
        => HexeJsInterops.Dom.Focus(InputElementId, preventScroll);


    /// <summary>
    /// sends notification the field value is changed
    /// </summary>
    protected internal void NotifyEditContextFieldChanged()
        => EditContext?.NotifyFieldChanged(FieldIdentifier);

    /// <summary>
    /// Gets field name from expression
    /// </summary>
    protected internal abstract string GetFieldNameFromValueExpression();

}
