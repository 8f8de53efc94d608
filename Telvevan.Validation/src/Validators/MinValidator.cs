/*
 * Puts an inclusive lower bound on a nullable numeric property through FluentValidation's
 * GreaterThanOrEqualTo. There is one constructor for each numeric type from sbyte to decimal, and
 * each builds a single rule for the selected property. The bound and the property share their
 * type, so no value is converted before the comparison.
 */
using System.Linq.Expressions;
using FluentValidation;

namespace Telvevan.Validation.Validators;

public class MinValidator<TModel> : AbstractValidator<TModel>
{
    public MinValidator(Expression<Func<TModel, sbyte?>> expression, sbyte value)
    {
        var rule = RuleFor(expression);
        // The bound is inclusive: with value 1, a property of 1 passes and 0 fails.
        rule.GreaterThanOrEqualTo(value);
    }

    public MinValidator(Expression<Func<TModel, byte?>> expression, byte value)
    {
        var rule = RuleFor(expression);
        rule.GreaterThanOrEqualTo(value);
    }

    public MinValidator(Expression<Func<TModel, short?>> expression, short value)
    {
        var rule = RuleFor(expression);
        rule.GreaterThanOrEqualTo(value);
    }

    public MinValidator(Expression<Func<TModel, ushort?>> expression, ushort value)
    {
        var rule = RuleFor(expression);
        rule.GreaterThanOrEqualTo(value);
    }

    /// <summary>
    /// The expression's property type and the bound's type select the overload, so an int? property
    /// with an int bound lands here.
    /// </summary>
    public MinValidator(Expression<Func<TModel, int?>> expression, int value)
    {
        var rule = RuleFor(expression);
        rule.GreaterThanOrEqualTo(value);
    }

    public MinValidator(Expression<Func<TModel, uint?>> expression, uint value)
    {
        var rule = RuleFor(expression);
        rule.GreaterThanOrEqualTo(value);
    }

    public MinValidator(Expression<Func<TModel, long?>> expression, long value)
    {
        var rule = RuleFor(expression);
        rule.GreaterThanOrEqualTo(value);
    }

    /// <summary>
    /// The comparison is made in ulong, so bounds above long.MaxValue still compare correctly.
    /// </summary>
    public MinValidator(Expression<Func<TModel, ulong?>> expression, ulong value)
    {
        var rule = RuleFor(expression);
        rule.GreaterThanOrEqualTo(value);
    }

    public MinValidator(Expression<Func<TModel, float?>> expression, float value)
    {
        var rule = RuleFor(expression);
        rule.GreaterThanOrEqualTo(value);
    }

    public MinValidator(Expression<Func<TModel, double?>> expression, double value)
    {
        var rule = RuleFor(expression);
        rule.GreaterThanOrEqualTo(value);
    }

    /// <summary>
    /// The decimal bound is compared in decimal, so 0.50 against a bound of 0.5 passes because the
    /// two are equal.
    /// </summary>
    public MinValidator(Expression<Func<TModel, decimal?>> expression, decimal value)
    {
        var rule = RuleFor(expression);
        rule.GreaterThanOrEqualTo(value);
    }
}
