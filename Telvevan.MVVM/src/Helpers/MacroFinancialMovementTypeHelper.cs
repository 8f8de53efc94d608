using Telvevan.Common.Enums;
using Telvevan.MVVM.Enums;

namespace Telvevan.MVVM.Helpers;

/// <summary>
/// Provides helper methods for domain logic around FinancialMovementType.
/// </summary>
public class MacroFinancialMovementTypeHelper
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
    public static MacroFinancialMovementType GetFinancialMovementType(DocumentCycleType documentCycle, SignType sign)
    {
        // Active cycles are incoming and any other cycle is outgoing; a negative sign flips the
        // result. A passive credit note is therefore incoming.
        MacroFinancialMovementType direction = documentCycle == DocumentCycleType.Active
            ? MacroFinancialMovementType.Incoming
            : MacroFinancialMovementType.Outgoing;
        // Only Negative flips the direction; every other sign keeps it.
        if (sign == SignType.Minus)
        {
            return direction == MacroFinancialMovementType.Outgoing
                ? MacroFinancialMovementType.Incoming
                : MacroFinancialMovementType.Outgoing;
        }

        return direction;
    }
}
