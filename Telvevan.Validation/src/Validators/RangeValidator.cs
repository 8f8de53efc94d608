using System.Linq.Expressions;

using FluentValidation;

namespace Telvevan.Validation.Validators;

/// <summary>
/// Provides fluent validation rules to ensure that numeric properties fall within a specified inclusive range.
/// </summary>
/// <remarks>This class is designed for use in validation frameworks that support fluent syntax, allowing developers to define range constraints for various numeric property types on a model. Each constructor accepts a property selector expression and the desired minimum and maximum values, enabling clear and concise range validation rules. Supported numeric types include all built-in integer and floating-point types, both signed and unsigned, as well as nullable variants. If the property value does not fall within the inclusive range, validation will fail with an appropriate error message.</remarks>
/// <typeparam name="TModel">The type of the object containing the property to validate.</typeparam>
public class RangeValidator<TModel> : AbstractValidator<TModel>
{
    /// <summary>
    /// Initializes a validator to ensure that the property value is within the specified signed 8-bit integer range.
    /// </summary>
    /// <remarks>The value must satisfy min &lt;= value &lt;= max for validation to pass.</remarks>
    /// <param name="expression">A lambda expression identifying the property to validate. Must refer to a nullable signed 8-bit integer property
    /// on TModel.</param>
    /// <param name="min">The minimum allowed value for the target property.</param>
    /// <param name="max">The maximum allowed value for the target property.</param>
    public RangeValidator(Expression<Func<TModel, sbyte?>> expression, sbyte min, sbyte max)
    {
        // A null value is not range-checked and passes. Both bounds are accepted, so min 1 and max
        // 10 accept 1 and 10 and reject 0 and 11. FluentValidation rejects max less than min when
        // the rule is built.
        RuleFor(expression).InclusiveBetween(min, max);
    }

    /// <summary>
    /// Initializes a validator to ensure that the specified property value falls within the given inclusive range.
    /// </summary>
    /// <param name="expression">A lambda expression that identifies the nullable byte property to validate. Cannot be null.</param>
    /// <param name="min">The minimum allowed value, inclusive.</param>
    /// <param name="max">The maximum allowed value, inclusive. Must be greater than or equal to min.</param>
    public RangeValidator(Expression<Func<TModel, byte?>> expression, byte min, byte max)
    {
        // As with the other overloads, null passes, and both bounds are inclusive. Because byte
        // cannot be negative, a min of 0 leaves only the upper bound effective.
        RuleFor(expression).InclusiveBetween(min, max);
    }

    /// <summary>
    /// Initializes a validator to ensure that the specified property value falls within the given inclusive range.
    /// </summary>
    /// <param name="expression">A lambda expression identifying the property to validate. Must be a nullable short property.</param>
    /// <param name="min">The minimum allowed value for the property, inclusive.</param>
    /// <param name="max">The maximum allowed value for the property, inclusive. Must be greater than or equal to min.</param>
    public RangeValidator(Expression<Func<TModel, short?>> expression, short min, short max)
    {
        // The constructor is picked by the selector's return type. A short? property therefore
        // binds here, and the bounds must fit within -32768 to 32767.
        RuleFor(expression).InclusiveBetween(min, max);
    }

    /// <summary>
    /// Initializes a validator to ensure that the property value is within the specified inclusive range when provided.
    /// </summary>
    /// <remarks>If the property value is null, the range validation is skipped and the value is considered
    /// valid.</remarks>
    /// <param name="expression">A lambda expression that specifies the nullable ushort property to validate. Cannot be null.</param>
    /// <param name="min">The minimum allowed value for the property, inclusive.</param>
    /// <param name="max">The maximum allowed value for the property, inclusive. Must be greater than or equal to min.</param>
    public RangeValidator(Expression<Func<TModel, ushort?>> expression, ushort min, ushort max)
    {
        // A null value passes. Requiring a value needs a separate NotNull rule on the same
        // property.
        RuleFor(expression).InclusiveBetween(min, max);
    }

    /// <summary>
    /// Initializes a new validator to ensure that the specified property value falls within the given inclusive range.
    /// </summary>
    /// <param name="expression">A lambda expression identifying the property to validate. Cannot be null.</param>
    /// <param name="min">The inclusive lower bound of the allowed range.</param>
    /// <param name="max">The inclusive upper bound of the allowed range.</param>
    public RangeValidator(Expression<Func<TModel, int?>> expression, int min, int max)
    {
        // Both ends are inclusive. To accept any non-negative int, pass min 0 and max
        // int.MaxValue.
        RuleFor(expression).InclusiveBetween(min, max);
    }

    /// <summary>
    /// Initializes a validator to ensure that the specified property value falls within the given inclusive range.
    /// </summary>
    /// <remarks>The valid range includes both the min and max values. Use this constructor to enforce numeric
    /// constraints on properties of type uint? in your model.</remarks>
    /// <param name="expression">A lambda expression that identifies the nullable unsigned integer property to validate. Cannot be null.</param>
    /// <param name="min">The minimum allowed value for the property, inclusive.</param>
    /// <param name="max">The maximum allowed value for the property, inclusive. Must be greater than or equal to min.</param>
    public RangeValidator(Expression<Func<TModel, uint?>> expression, uint min, uint max)
    {
        // The selector and the bounds must both be uint. An int? property resolves to the int
        // overload instead of this one.
        RuleFor(expression).InclusiveBetween(min, max);
    }

    /// <summary>
    /// Initializes a validator to ensure that the specified property value is within the given inclusive range.
    /// </summary>
    /// <param name="expression">A lambda expression that identifies the nullable long property to validate. Cannot be null.</param>
    /// <param name="min">The minimum allowed value for the property, inclusive.</param>
    /// <param name="max">The maximum allowed value for the property, inclusive. Must be greater than or equal to min.</param>
    public RangeValidator(Expression<Func<TModel, long?>> expression, long min, long max)
    {
        // Comparison is exact on long values with no conversion. Both bounds are included in the
        // accepted range.
        RuleFor(expression).InclusiveBetween(min, max);
    }

    /// <summary>
    /// Initializes a validator to ensure that the specified property value falls within the given inclusive range.
    /// </summary>
    /// <param name="expression">A lambda expression identifying the property to validate. Must refer to a nullable unsigned 64-bit integer
    /// property.</param>
    /// <param name="min">The minimum allowed value for the property, inclusive.</param>
    /// <param name="max">The maximum allowed value for the property, inclusive. Must be greater than or equal to min.</param>
    public RangeValidator(Expression<Func<TModel, ulong?>> expression, ulong min, ulong max)
    {
        // The full ulong range is accepted when min is 0 and max is ulong.MaxValue. A null value
        // skips the check.
        RuleFor(expression).InclusiveBetween(min, max);
    }

    /// <summary>
    /// Initializes a validator to ensure that the specified property value falls within the given inclusive range.
    /// </summary>
    /// <param name="expression">A lambda expression that identifies the nullable float property to validate. Cannot be null.</param>
    /// <param name="min">The minimum allowed value for the property, inclusive.</param>
    /// <param name="max">The maximum allowed value for the property, inclusive. Must be greater than or equal to min.</param>
    public RangeValidator(Expression<Func<TModel, float?>> expression, float min, float max)
    {
        // Comparison is exact on float values. A value such as 0.1f stored from a computation may
        // fall just outside a bound written with the same literal in a different precision. NaN
        // compares below every number and therefore fails.
        RuleFor(expression).InclusiveBetween(min, max);
    }

    /// <summary>
    /// Initializes a validator to ensure that the specified property value falls within the given inclusive range.
    /// </summary>
    /// <param name="expression">A lambda expression that identifies the nullable double property to validate. Must be a valid expression on the
    /// model type.</param>
    /// <param name="min">The minimum allowed value for the property, inclusive.</param>
    /// <param name="max">The maximum allowed value for the property, inclusive. Must be greater than or equal to min.</param>
    public RangeValidator(Expression<Func<TModel, double?>> expression, double min, double max)
    {
        // Bounds are inclusive with exact double comparison. No tolerance is applied, so
        // 1.0000000001 fails a max of 1.0. NaN fails.
        RuleFor(expression).InclusiveBetween(min, max);
    }

    /// <summary>
    /// Initializes a validator to ensure that the specified property value falls within the given inclusive range.
    /// </summary>
    /// <param name="expression">A lambda expression that identifies the nullable decimal property to validate. Cannot be null.</param>
    /// <param name="min">The minimum allowed value for the property, inclusive.</param>
    /// <param name="max">The maximum allowed value for the property, inclusive. Must be greater than or equal to min.</param>
    public RangeValidator(Expression<Func<TModel, decimal?>> expression, decimal min, decimal max)
    {
        // Decimal comparison is exact in base ten, so 0.1m to 0.3m accepts 0.1m and 0.3m without
        // rounding error. A null value passes.
        RuleFor(expression).InclusiveBetween(min, max);
    }
}
