/*
 * Applies one string length rule chosen from the given bounds, and skips it for null or empty
 * values.
 */
using System.Linq.Expressions;
using FluentValidation;

namespace Telvevan.Validation.Validators;

public class LengthValidator<TModel> : AbstractValidator<TModel>
{
    public LengthValidator(Expression<Func<TModel, string?>> expression, int min, int max)
    {
        var rule = RuleFor(expression);
        IRuleBuilderOptions<TModel, string> lengthRule = default!;

        // Bounds of zero or less count as unset: (3, 10) gives Length(3, 10), (3, 0) gives
        // MinimumLength(3), (0, 10) gives MaximumLength(10), and (0, 0) adds no rule. If max is
        // below a positive min, as in (5, 2), only MinimumLength(5) applies.
        if (min > 0 && max > 0 && max >= min)
        {
            lengthRule = rule.Length(min, max);
        }
        else if (min > 0)
        {
            lengthRule = rule.MinimumLength(min);
        }
        else if (max > 0)
        {
            lengthRule = rule.MaximumLength(max);
        }

        // Apply the rule only when the value is not null or empty
        if (lengthRule is not null)
        {
            var compiledExpression = expression.Compile();
            ((IRuleBuilderOptions<TModel, string?>)lengthRule).When(x => !string.IsNullOrEmpty(compiledExpression(x)));
        }
    }
}
