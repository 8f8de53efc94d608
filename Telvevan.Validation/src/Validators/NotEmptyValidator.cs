/*
 * Requires the selected property to pass FluentValidation's NotEmpty rule, which rejects null,
 * default values, blank strings and empty collections.
 */
using System.Linq.Expressions;
using FluentValidation;

namespace Telvevan.Validation.Validators;

public class NotEmptyValidator<T, TProperty> : AbstractValidator<T>
{
    public NotEmptyValidator(Expression<Func<T, TProperty?>> expression)
    {
        var rule = RuleFor(expression);
        _ = rule.NotEmpty();
    }
}
