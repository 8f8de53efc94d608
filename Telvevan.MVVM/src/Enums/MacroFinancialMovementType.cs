/*
 * Direction of a financial movement as -1 or 1, so the value can serve as a sign multiplier; the
 * default 0 matches neither member.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum MacroFinancialMovementType
{
    [Display(Name = "Outgoing_MacroFinancialMovementType")]
    Outgoing = -1,

    [Display(Name = "Incoming_MacroFinancialMovementType")]
    Incoming = 1
}
