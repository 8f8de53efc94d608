/*
 * Describes one extra amount on a document: optional configuration id, order, VAT code, reference
 * and generated amounts, customer charge flag, target amount type and value.
 */
using Telvevan.MVVM.Enums;

namespace ZalsaTro.Shared.ViewModels;

public class DocumentAdditionalAmountDataViewModel
{
    /// <summary>
    /// Nullable, so an entry can have no configuration id.
    /// </summary>
    public int? DocumentAdditionalAmountConfigurationId { get; set; }
    public int Order { get; set; }
    public VatCodeDataViewModel VatCode { get; set; }
    public string Description { get; set; }
    public decimal TaxableAmountRef { get; set; }
    public decimal GeneratedTaxableAmount { get; set; }
    public decimal GeneratedVatAmount { get; set; }
    public bool IsChargedToCustomer { get; set; }
    public DocumentAmountType TargetAmountType { get; set; }
    public decimal AdditionalAmountValue { get; set; }
    public EntityMappingDataViewModel[] Mappings { get; set; } = Array.Empty<EntityMappingDataViewModel>();
    /// <summary>
    /// Ids of other additional amounts to exclude; starts as an empty array rather than null.
    /// </summary>
    public int[] AdditionalAmountIdsToExclude { get; set; } = Array.Empty<int>();
}
