/*
 * Validates the selected string property with FluentValidation's built-in email address rule.
 */
using System.Linq.Expressions;
using FluentValidation;

namespace Telvevan.Validation.Validators;


public class EmailAddressValidator<T> : AbstractValidator<T>
{
    public EmailAddressValidator(Expression<Func<T, string?>> expression)
    {
        var rule = RuleFor(expression);
        _ = rule.EmailAddress();
    }
}
