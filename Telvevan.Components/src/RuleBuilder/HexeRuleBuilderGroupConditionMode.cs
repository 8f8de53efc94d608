namespace Telvevan.Components.RuleBuilder;

/// <summary>
/// Defines how grouped conditions are composed and evaluated.
/// </summary>
public enum HexeRuleBuilderGroupConditionMode
{
    /// <summary>
    /// Evaluates each rule independently using an OR (any) strategy.
    /// </summary>
    IndependentsConditions = 0,

    /// <summary>
    /// Evaluates rules as a composed group by serializing them into a single EL expression.
    /// </summary>
    GroupConditions = 1,
}
