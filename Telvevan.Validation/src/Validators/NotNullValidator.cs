/*
 * Requires the selected property to be non-null; unlike NotEmpty, empty strings and empty
 * collections still pass.
 */
using System.Linq.Expressions;
using FluentValidation;

namespace Telvevan.Validation.Validators;

public class NotNullValidator<T, TProperty> : AbstractValidator<T>
{
    public NotNullValidator(Expression<Func<T, TProperty?>> expression)
    {
        var rule = RuleFor(expression);
        _ = rule.NotNull();
    }
}
