/*
 * Requires one property of a model to equal another property of the same model, with both read at
 * validation time.
 */
using System.Linq.Expressions;
using FluentValidation;

namespace Telvevan.Validation.Validators;

public class EqualToValidator<TModel, TProperty> : AbstractValidator<TModel>
{
    public EqualToValidator(Expression<Func<TModel, TProperty?>> expression, Expression<Func<TModel, TProperty?>> otherPropertyExpression)
    {
        var rule = RuleFor(expression);
        rule.Equal(otherPropertyExpression);
    }
}
