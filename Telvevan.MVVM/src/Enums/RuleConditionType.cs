/*
 * Joins rule conditions with And (0, the default) or Or (1); the display keys use the
 * _RuleOperatorType suffix rather than this enum's name.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum RuleConditionType
{
    [Display(Name = "And_RuleOperatorType")]
    And = 0,

    [Display(Name = "Or_RuleOperatorType")]
    Or = 1
}
