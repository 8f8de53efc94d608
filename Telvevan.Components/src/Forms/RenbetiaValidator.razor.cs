using FluentValidation.Results;
using Telvevan.Components.Annotations;
using Telvevan.Validation.Abstractions;
using Telvevan.Validation.Validators;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Telvevan.Components.Forms;

[OptimizeRender]
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class RenbetiaValidator : ComponentBase, IDisposable
{
    /// <summary>
    /// Recreated whenever the cascading EditContext changes, so messages always belong to the
    /// current context.
    /// </summary>
    private ValidationMessageStore _validationMessageStore;

    [CascadingParameter]
    private EditContext CurrentEditContext { get; set; }

    /// <summary>
    /// Runs on every change of the cascading EditContext, including the first assignment, when
    /// oldValue is null.
    /// </summary>
    [ObserveParameterChange(nameof(CurrentEditContext))]
    private void OnCurrentEditContextChanged(EditContext oldValue)
    {
        if (CurrentEditContext is null)
        {
            throw new InvalidOperationException("RenbetiaValidator requires a cascading parameter of type EditContext. For example, you can use RenbetiaValidator inside an HexeForm.");
        }

        // Handlers are detached from the previous context so a replaced form no longer triggers
        // validation here.
        if (oldValue is not null)
        {
            oldValue.OnValidationRequested -= EditContext_OnValidationRequested;
            oldValue.OnFieldChanged -= EditContext_OnFieldChanged;
        }

        _validationMessageStore = new ValidationMessageStore(CurrentEditContext);
        CurrentEditContext.OnValidationRequested += EditContext_OnValidationRequested;
        CurrentEditContext.OnFieldChanged += EditContext_OnFieldChanged;
    }

    private void EditContext_OnValidationRequested(object sender, ValidationRequestedEventArgs e) => ValidateModel();

    private void EditContext_OnFieldChanged(object sender, FieldChangedEventArgs e) => ValidateField(e.FieldIdentifier);

    private void ValidateModel()
    {
        // Full validation starts from an empty store, so messages from fields that now pass are
        // removed.
        _validationMessageStore.Clear();

        if (CurrentEditContext.Model is IValidatable validatableModel)
        {
            foreach (var validator in validatableModel.GetValidators())
            {
                // The dictionary key is the property name on the root model, so the identifier
                // points at that field.
                var fieldIdentifier = CurrentEditContext.Field(validator.Key);

                foreach (var validatorInstance in validator.Value)
                {
                    object childModel = null;
                    // A child validator still validates the parent model; the child model only
                    // marks that its errors belong to the nested sub-field.
                    if (validatorInstance is IChildValidator childValidator)
                    {
                        childModel = childValidator.GetChildModel(fieldIdentifier.Model);
                    }

                    var results = validatorInstance.Validate(new FluentValidation.ValidationContext<object>(fieldIdentifier.Model));

                    foreach (var error in results.Errors)
                    {
                        var errorFieldIdentifier = fieldIdentifier;
                        if (childModel != null)
                        {
                            // Errors are stored on the root model under "Parent.Child", e.g.
                            // "Address.Street", as the sub-field's input identifies it, so its
                            // per-field message can find them; later validators of the same key
                            // still use the root field.
                            errorFieldIdentifier = new FieldIdentifier(fieldIdentifier.Model, $"{validator.Key}.{error.PropertyName}");
                        }

                        _validationMessageStore.Add(ref errorFieldIdentifier, error.ErrorMessage);
                    }
                }
            }
        }

        // Raised even when the model isn't IValidatable, so displayed messages refresh after the
        // clear.
        CurrentEditContext.NotifyValidationStateChanged();
    }


    private void ValidateField(FieldIdentifier fieldIdentifier)
    {
        // Only this field's messages are cleared; messages on other fields stay until they change
        // or the whole model is validated.
        _validationMessageStore.Clear(ref fieldIdentifier);

        if (CurrentEditContext.Model is IValidatable validatableModel)
        {
            // If the field is for a child, we need to find the full qualified name for the rules and call the
            // corresponding child validator
            var childMarkerIndex = fieldIdentifier.FieldName.IndexOf('.');

            // Stays empty when no rule set matches, so the field ends up with no messages.
            var validators = Array.Empty<FluentValidation.IValidator>();
            // The root model, or for a child field the child object its rules are written for.
            object validatedModel = fieldIdentifier.Model;
            foreach (var validator in validatableModel.GetValidators())
            {
                if (childMarkerIndex == -1)
                {
                    if (validator.Key == fieldIdentifier.FieldName)
                    {
                        validators = validator.Value;
                        break;
                    }
                }
                else
                {
                    // It's a child, so we need to find it
                    var parentMember = fieldIdentifier.FieldName[..childMarkerIndex];
                    // For "Address.Street", the parent key is "Address"; only the first validator
                    // of that key is checked for being a child validator.
                    if (validator.Key == parentMember)
                    {
                        if (validator.Value[0] is IChildValidator childValidator)
                        {
                            // Removes every "Address." occurrence from the name, leaving "Street"
                            // as the key in the child's rule set.
                            var childMemberToValidate = fieldIdentifier.FieldName.Replace($"{parentMember}.", null);
                            validatedModel = childValidator.GetChildModel(CurrentEditContext.Model);
                            validators = ((IValidatable)validatedModel)
                                .GetValidators()
                                .FirstOrDefault(propertyValidators => propertyValidators.Key == childMemberToValidate).Value ??
                                [];
                        }

                        // The search ends at the parent key even when it has no child validator,
                        // leaving the field without rules.
                        break;
                    }
                }
            }

            foreach (var validator in validators)
            {
                // For a child field, fieldIdentifier.Model is the root model, so the child rules run
                // against the child object instead.
                var results = validator.Validate(new FluentValidation.ValidationContext<object>(validatedModel));

                foreach (var error in results.Errors)
                {
                    _validationMessageStore.Add(ref fieldIdentifier, error.ErrorMessage);
                }
            }
        }

        CurrentEditContext.NotifyValidationStateChanged();
    }

    /// <inheritdoc />
    public void Dispose()
    {
        if (CurrentEditContext is not null)
        {
            // Detaching prevents a disposed validator from still reacting to the form's events.
            CurrentEditContext.OnValidationRequested -= EditContext_OnValidationRequested;
            CurrentEditContext.OnFieldChanged -= EditContext_OnFieldChanged;
        }

        GC.SuppressFinalize(this);
    }
}
