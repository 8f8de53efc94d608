/*
 * Direction of a payment schedule as 1 or 2, unlike the -1 and 1 of MacroFinancialMovementType.
 */
namespace Telvevan.MVVM.Enums;

public enum PaymentScheduleDirection
{
    Outgoing = 1,
    Incoming = 2
}
