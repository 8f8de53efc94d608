/*
 * Validates the selected string property with FluentValidation's built-in credit card check.
 */
using System.Linq.Expressions;
using FluentValidation;

namespace Telvevan.Validation.Validators;


public class CreditCardValidator<T> : AbstractValidator<T>
{
    public CreditCardValidator(Expression<Func<T, string?>> expression)
    {
        var rule = RuleFor(expression);
        _ = rule.CreditCard();
    }
}
