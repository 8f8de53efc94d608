/*
 * Chooses between a document's taxable amount (1) and total amount (2); no member has the default
 * value 0.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum DocumentAmountType
{
    [Display(Name = "TaxableAmount_DocumentAmountType")]
    TaxableAmount = 1,

    [Display(Name = "DocumentTotalAmount_DocumentAmountType")]
    DocumentTotalAmount = 2
}
