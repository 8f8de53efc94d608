using System;
using System.Collections.Generic;

namespace Telvevan.Components.RuleBuilder;

/// <summary>
/// A single rule parameters
/// </summary>
/// <typeparam name="TConditionType"></typeparam>
/// <typeparam name="TConditionModel"></typeparam>
public interface IHexeRuleBuilderRule<TConditionType, TConditionModel> where TConditionType : struct, Enum
{
    /// <summary>
    /// Order of the rule, used for display purposes
    /// </summary>
    int Order { get; set; }

    /// <summary>
    /// Type of the condition
    /// </summary>
    TConditionType ConditionType { get; set; }

    /// <summary>
    /// All rules that are child of this rule
    /// </summary>
    /// <remarks>
    /// <see cref="ConditionType"/> of children will tell how they relate to parent (and, or, not...)
    /// </remarks>
    List<TConditionModel> ChildrenRules { get; set; }

    /// <summary>
    /// If the rule is disabled
    /// </summary>
    /// <remarks>
    /// If this is enabled, children rules will be disabled as well
    /// </remarks>
    bool IsDisabled { get; set; }
}
