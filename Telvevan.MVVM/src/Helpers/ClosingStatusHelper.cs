using Telvevan.Common.Helpers;
using Telvevan.MVVM.Enums;

namespace Telvevan.MVVM.Helpers;

/// <summary>
/// Helper for closing statuses.
/// </summary>
public static class ClosingStatusHelper
{
    /// <summary>
    /// Gets the closing status of a total amount and an amount to be checked using the given precision.
    /// </summary>
    /// <param name="totalAmount">The total amount to be considered (must be >= 0).</param>
    /// <param name="amountToCheck">The amount to be checked for the closing status.</param>
    /// <param name="currencyPrecision">The precision to be used for the checks.</param>
    /// <returns>The closing status that applies to the given <paramref name="amountToCheck"/></returns>
    public static ClosingStatus GetClosingStatus(decimal totalAmount, decimal amountToCheck, int currencyPrecision = 2)
    {
        // Both values are rounded to the currency precision first, so differences smaller than the
        // precision do not count against closure.
        amountToCheck = NumberHelper.Round(amountToCheck, currencyPrecision);
        totalAmount = NumberHelper.Round(totalAmount, currencyPrecision);
        // Paying the total or more counts as closed, and a zero total with a zero amount is also
        // closed.
        if (amountToCheck >= totalAmount)
        {
            return ClosingStatus.Closed;
        }

        if (amountToCheck > decimal.Zero && amountToCheck < totalAmount)
        {
            return ClosingStatus.PartiallyClosed;
        }

        // Reached for zero or negative amounts when the total is positive.
        return ClosingStatus.Open;
    }
}
