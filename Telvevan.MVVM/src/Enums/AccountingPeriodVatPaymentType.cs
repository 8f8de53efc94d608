/*
 * VAT payment periodicities of an accounting period, numbered 1 to 3, so the default value 0
 * matches no member.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum AccountingPeriodVatPaymentType
{
    [Display(Name = "Monthly_AccountingPeriodVatPaymentType")]
    Monthly = 1,

    [Display(Name = "Quarterly_AccountingPeriodVatPaymentType")]
    Quarterly = 2,

    [Display(Name = "QuarterlyWithFourthPeriod_AccountingPeriodVatPaymentType")]
    QuarterlyWithFourthPeriod = 3
}
