using System.Linq.Expressions;
using System.Text.RegularExpressions;

using FluentValidation;

namespace Telvevan.Validation.Validators;

/// <summary>
/// Provides a fluent validation rule set for password strength and character requirements, with support for custom criteria.
/// </summary>
/// <remarks>PasswordCriteriaValidator enforces default password requirements—minimum length of eight characters and at least one uppercase letter, lowercase letter, digit, and special character—unless a custom regular expression is supplied. This class can be used with FluentValidation to validate passwords for user registration, password resets, or change password scenarios. The default criteria favor security over naming conventions and may not match all use cases; specify a custom regex if different rules are required.</remarks>
/// <typeparam name="T">The type of object containing the password property to validate.</typeparam>
public partial class PasswordCriteriaValidator<T> : AbstractValidator<T>
{
    /// <summary>
    /// Each lookahead demands at least one lowercase letter, uppercase letter, digit and one of
    /// @$!%*#?&amp;= anywhere in the input. The final class then permits only those characters, so
    /// a space or any other symbol fails the match even when every requirement is met. The length
    /// has a minimum of eight and no maximum.
    /// </summary>
    [GeneratedRegex(@"^(?=.*[a-z])(?=.*[A-Z])(?=.*\d)(?=.*[@$!%*#?&=])[A-Za-z\d@$!%*#?&=]{8,}$", RegexOptions.Compiled)]
    private static partial Regex PasswordRegex();

    /// <summary>
    /// Initializes a new validator for ensuring the specified property meets password criteria, using either the provided regular expression or the default password strength rules.
    /// </summary>
    /// <remarks>If no criteria is provided, the default password strength rules are applied: minimum length, at
    /// least  one digit, one lowercase letter, one uppercase letter, and one special character.</remarks>
    /// <param name="expression">An expression specifying the property of the model to validate. Cannot be null.</param>
    /// <param name="criteria">An optional regular expression that defines the password validation rules. If not specified, the default
    ///  password strength rules are used. Must be a valid regular expression string.</param>
    public PasswordCriteriaValidator(Expression<Func<T, string>> expression, string criteria)
    {
        // A null or empty criteria falls back to the default pattern. A malformed custom pattern
        // throws when the validator is constructed, not when it validates.
        var regex = string.IsNullOrEmpty(criteria) ? PasswordRegex() : new Regex(criteria, RegexOptions.Compiled);
        // A custom pattern that is not anchored with ^ and $ passes if any substring matches. A
        // null property value is not tested by Matches and passes.
        RuleFor(expression).Matches(regex);
    }
}
