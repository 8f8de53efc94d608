/*
 * Runs a nested model's own validators as part of validating its parent. The accessor expression
 * is compiled once for GetChildModel. It also drives a FluentValidation rule whose Custom step
 * walks the child's GetValidators map and runs each validator on a cloned context.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using FluentValidation;
using Telvevan.Validation.Abstractions;

namespace Telvevan.Validation.Validators;

public class ChildValidator<TModel, TChild> : AbstractValidator<TModel>, IChildValidator
    where TChild : IValidatable
{
    private readonly Func<TModel, TChild?> _compiledExpression;

    public ChildValidator(Expression<Func<TModel, TChild?>> expression)
    {
        _compiledExpression = expression.Compile();

        RuleFor(expression).Custom((model, context) =>
        {
            // Here model is the child property value, not the parent; the When condition keeps it
            // from being null.
            foreach (var entry in model!.GetValidators())
            {
                var validators = entry.Value;

                foreach (var validator in validators)
                {
                    // A fresh clone is made for each validator, with true passed so the parent
                    // context is kept.
                    var childContext = context.CloneForChildValidator(model, true);
                    validator.Validate(childContext);
                }
            }
        }).When(model => {
            // The rule runs only when both the parent and its selected child are non-null.
            return model is not null && GetChildModel(model) is not null;
        });
    }

    /// <summary>
    /// Casts the untyped parent to TModel, so a model of another type makes the cast throw.
    /// </summary>
    public IValidatable? GetChildModel(object model)
    {
        var castedModel = (TModel) model;
        return (IValidatable?) _compiledExpression.Invoke(castedModel);
    }

}
