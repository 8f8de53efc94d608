using Telvevan.Common.Enums;
using Telvevan.MVVM.Enums;

namespace Telvevan.MVVM.Helpers;

/// <summary>
/// Helper for payment schedule directions.
/// </summary>
public static class PaymentScheduleDirectionHelper
{
    /// <summary>
    /// Gets the direction of a payment schedule in base of its document cycle and its sign.
    /// Suitable for getting expected amounts, mainly in dashboards, reports and analysis.
    /// Examples: incoming direction for an active document payment schedule, outgoing for a passive one (purchase invoices),
    ///           outgoing for an active credit note payment schedule, incoming for a passive one (purchase credit notes).
    /// </summary>
    /// <param name="documentCycle">The document cycle type.</param>
    /// <param name="sign">The sign type.</param>
    /// <returns>The direction of the payment schedule.</returns>
    public static PaymentScheduleDirection GetPaymentScheduleDirection(DocumentCycleType documentCycle, SignType sign)
    {
        // Active cycles map to incoming and any other cycle to outgoing; a negative sign reverses
        // this, so an active credit note becomes outgoing.
        PaymentScheduleDirection direction = documentCycle == DocumentCycleType.Active
            ? PaymentScheduleDirection.Incoming
            : PaymentScheduleDirection.Outgoing;
        // Every sign other than Negative leaves the direction as it is.
        if (sign == SignType.Minus)
        {
            return direction == PaymentScheduleDirection.Outgoing
                ? PaymentScheduleDirection.Incoming
                : PaymentScheduleDirection.Outgoing;
        }

        return direction;
    }
}
