/*
 * Describes a document and its parts: header amounts, parties, line entries, VAT summaries, fiscal
 * prints, amount variations, additional amounts, transport data, payment modes, payment schedules
 * and document types. DocumentDataViewModel is the root. It holds arrays of line, VAT, variation,
 * payment and attachment entries, plus nested registry, building, workstation and document type
 * objects from the reference view models. Each line entry in turn holds its own variation array,
 * VAT code and unit of measure. The classes have only auto-properties, so no total is computed and
 * no link between a uuid and its nested object is checked. DocumentDataViewModel is registered in
 * ZalsaTroSharedViewModelJsonSerializerContext, and the System.Text.Json source generator then
 * also covers every type reachable from it.
 */
using System;
using System.Text.Json.Serialization;
using Telvevan.Common.Enums;
using Telvevan.Entity.Configuration.DTO;
using Telvevan.Entity.Mappings.Enums;
using Telvevan.MVVM.Enums;
using Telvevan.MVVM.ViewModels;

namespace ZalsaTro.Shared.ViewModels
{
    #region DocumentDataViewModel

    public partial class DocumentDataViewModel : BaseViewModel
    {
        /// <summary>
        /// This class has two document-type slots of the same class. This nullable one sits with
        /// the Instrument fields, while DocumentType below is non-nullable.
        /// </summary>
        public DocumentTypeDataViewModel? InstrumentDocumentType { get; set; }
        /// <summary>
        /// A nullable amount can be absent, which is different from zero. The non-nullable ones,
        /// such as EntityAmountExempt, EntityAmountOther and EntityAmountTotal, read 0 when unset,
        /// so an absent value and a real zero look the same.
        /// </summary>
        public decimal? EntityAmountNotTaxableNaturaExempt { get; set; }
        public string? InstrumentSerialNumber { get; set; }
        public string? EntityCity { get; set; }
        public decimal? EntityAmountWithholdingRetained { get; set; }
        public string? EntityPostalCode { get; set; }
        public int? MetadataSyncStatus { get; set; }
        /// <summary>
        /// The uuid and the nested MacroContact object are separate properties, and nothing here
        /// fills one from the other or checks that they agree. The same holds for
        /// EntityRecipientUuid and Recipient.
        /// </summary>
        public string MacroContactUuid { get; set; }
        public string? EntityInstrumentDocumentTypeUuid { get; set; }
        public decimal EntityAmountExempt { get; set; }
        public decimal? EntityAmountNotTaxable { get; set; }
        public decimal EntityAmountOther { get; set; }
        public int MetadataStatus { get; set; }
        /// <summary>
        /// This is an int?, while DocumentNumber and DocumentProgressiveNumber are long, so this
        /// number cannot go above 2,147,483,647.
        /// </summary>
        public int? EntityInstrumentDocumentNumber { get; set; }
        public string DocumentDocumentTypeUuid { get; set; }
        public string? FiscalPrinterProductModelVersion { get; set; }
        public decimal EntityAmountSubtotalAmount { get; set; }
        public string? EntityInstrumentSerialNumber { get; set; }
        public long DocumentNumber { get; set; }
        public string? EntityUuid { get; set; }
        /// <summary>
        /// This single string is separate from the structured DocumentAttachments array, and
        /// neither is derived from the other.
        /// </summary>
        public string EntityAttachments { get; set; }
        public long DocumentProgressiveNumber { get; set; }
        public decimal? EntityAmountWithholdingPaid { get; set; }
        public string EntityCountryCode { get; set; }
        public string? EntityAddress { get; set; }
        public decimal? EntityAmountOutOfScope { get; set; }
        /// <summary>
        /// Recipient is annotated nullable while Requester, Building and Address are not, so code
        /// reading Recipient must handle null.
        /// </summary>
        public RegistryDataViewModel? Recipient { get; set; }
        public ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel DocumentType { get; set; }
        public decimal? EntityAmountNonSubject { get; set; }
        public decimal? EntityAmountTaxable { get; set; }
        public string? InstrumentUuid { get; set; }
        public ZalsaTro.Shared.ViewModels.MacroContactDataViewModel? MacroContact { get; set; }
        public string? EntityInstrumentDocumentFileName { get; set; }

        public string? EntityExternalId { get; set; }
        public string? FiscalPrinterProductModel { get; set; }
        public string? EntityInstrumentDocumentTypeDescription { get; set; }
        public decimal? EntityAmountNaturaExempt { get; set; }
        public string? EntityProvinceCode { get; set; }
        public decimal? EntityAmountTaxableVatEsigible { get; set; }
        public string? EntityDescription { get; set; }
        /// <summary>
        /// The document's sign uses the same SignType enum that the amount variation and additional
        /// amount entries use for their own signs.
        /// </summary>
        public SignType EntityType { get; set; }
        public decimal EntityAmountTotal { get; set; }
        public DocumentCycleType EntityDocumentCycleType { get; set; }
        public string? FiscalPrinterProductBrand { get; set; }
        public string MetadataUuid { get; set; }
        public string DocumentUuid { get; set; }
        /// <summary>
        /// This array is declared non-nullable but has no initializer, so a new instance, or a
        /// payload without this property, still leaves it null. The same holds for the other detail
        /// arrays and Mappings.
        /// </summary>
        public DocumentFiscalPrintDataViewModel[] DocumentFiscalPrints { get; set; }
        public string Source { get; set; }
        public decimal? EntityAmountWithholdingDueToBeCarryForward { get; set; }
        public string? EntityCustomerCode { get; set; }
        public decimal? EntityAmountPaid { get; set; }
        public decimal? EntityAmountVatCollectabilityImmediate { get; set; }
        public ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel[] DocumentPaymentScheduleDetails { get; set; }
        /// <summary>
        /// DateOnly has no time part, while EntityDate and DocumentRecordedOn are DateTime values.
        /// </summary>
        public DateOnly? DocumentRequiredServicedOn { get; set; }
        public string? DocumentCashierName { get; set; }
        public decimal? EntityAmountWithholdingDueToBeCalculated { get; set; }
        public string? EntityInstrumentDocumentTypeCode { get; set; }
        public decimal? EntityAmountAdditional { get; set; }
        public ZalsaTro.Shared.ViewModels.RegistryDataViewModel Requester { get; set; }
        public ZalsaTro.Shared.ViewModels.WorkstationDataViewModel? Workstation { get; set; }
        public string? EntityVatNumber { get; set; }
        public ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel? DocumentTransportData { get; set; }
        public string DocumentRequestedUuid { get; set; }
        public ZalsaTro.Shared.ViewModels.BuildingDataViewModel Building { get; set; }
        public decimal? EntityAmountOtherWithholding { get; set; }
        public ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel[] DocumentVatDetails { get; set; }
        public string EntityNumber { get; set; }
        public decimal EntityAmountVatAmount { get; set; }
        /// <summary>
        /// A DateTime carries a Kind but no offset, so the moment it names depends on how the value
        /// was set.
        /// </summary>
        public DateTime EntityDate { get; set; }
        public decimal EntityAmountGross { get; set; }
        public decimal EntityAmountDiscounted { get; set; }
        public string? DocumentNotes { get; set; }
        public DocumentDetailDataViewModel[] DocumentDetails { get; set; }
        public string? EntityResidentialCode { get; set; }
        public string? UserUuid { get; set; }
        public ZalsaTro.Shared.ViewModels.AttachmentDataViewModel[] DocumentAttachments { get; set; }
        public DateTime DocumentRecordedOn { get; set; }
        public ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel[] DocumentDetailAmountVariationDetails { get; set; }
        public string? FiscalPrinterProductBrandUuid { get; set; }
        public string? EntityReference { get; set; }
        /// <summary>
        /// This is a plain int, whereas DeviceConfigurationDataViewModel and VatCodeDataViewModel
        /// use int?, so an unset count here reads as 0.
        /// </summary>
        public int MetadataNumberOfSyncRetry { get; set; }
        public ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel[] DocumentPaymentModeDetails { get; set; }
        public decimal? EntityAmountOtherWithoutWithholding { get; set; }
        public ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel[] DocumentAmountVariationDetails { get; set; }
        /// <summary>
        /// This is a nullable TransportReasonType, while DocumentTransportDataDataViewModel keeps
        /// its own EntityTransportReasonCode as an int?. No conversion between the two is made
        /// here.
        /// </summary>
        public TransportReasonType? DocumentTransportationReasonCode { get; set; }
        public ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel Address { get; set; }
        public string? EntityBuilding { get; set; }
        public string EntityRecipientUuid { get; set; }
        public ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[] Mappings { get; set; }
        public string EntityCurrencyCode { get; set; }
        public ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel[] DocumentAdditionalAmountDetails { get; set; }
        /// <summary>
        /// These are easy to confuse: this property has the enum type DocumentAmountType, while the
        /// property named DocumentAmountType below has the enum type AmountType.
        /// </summary>
        public DocumentAmountType InstrumentDocumentAmountType { get; set; }
        public decimal? EntityAmountWithholded { get; set; }
        /// <summary>
        /// DocumentHash appears both here and on each DocumentFiscalPrintDataViewModel. Neither
        /// class computes it.
        /// </summary>
        public string DocumentHash { get; set; }
        public AmountType DocumentAmountType { get; set; }
    }

    #endregion

    #region DocumentDetailAmountVariationDataViewModel

    public partial class DocumentDetailAmountVariationDataViewModel : BaseViewModel
    {
        /// <summary>
        /// This flag is stored per variation, and nothing in this class applies it to
        /// EntityAmountTotal.
        /// </summary>
        public bool EntityIncludeOnTotal { get; set; }
        public long EntityRow { get; set; }
        public DocumentDetailAmountVariationType EntityAmountVariationType { get; set; }
        public SignType EntitySignType { get; set; }
        public AmountValueType EntityAmountValueType { get; set; }
        public string? EntityDescription { get; set; }
        public decimal EntityAmountNetUnitPrice { get; set; }
        public decimal EntityAmountAmount { get; set; }
        public decimal EntityAmountVatAmount { get; set; }
        public decimal EntityAmountGrossUnitPrice { get; set; }
        public decimal EntityAmountTotal { get; set; }
    }

    #endregion

    #region DocumentDetailDataViewModel

    public partial class DocumentDetailDataViewModel : BaseViewModel
    {
        /// <summary>
        /// Prices, discounts, VAT and totals on a line are all stored values with no arithmetic
        /// here, so changing the quantity or a price leaves EntityAmountTotal as it was.
        /// </summary>
        public decimal EntityAmountNetUnitPrice { get; set; }
        public string EntityUnitMeasureCode { get; set; }
        /// <summary>
        /// The VAT link appears three ways: EntityVatUuid, EntityVatCode and the nested VatCode
        /// object, with EntityVatCodeRate beside them. None of them is filled from another.
        /// </summary>
        public string? EntityVatUuid { get; set; }
        public decimal EntityAmountDiscount { get; set; }
        public decimal EntityAmountPaid { get; set; }
        public decimal EntityAmountAmount { get; set; }
        public decimal EntityAmountSubtotalAmount { get; set; }
        public decimal EntityAmountVatAmount { get; set; }
        /// <summary>
        /// Gross unit price and quantity are nullable, while the net and discount unit prices are
        /// not, so only the former can mark a value as absent.
        /// </summary>
        public decimal? EntityAmountGrossUnitPrice { get; set; }
        public decimal EntityAmountDiscountNetUnitPrice { get; set; }
        public decimal? EntityVatCodeRate { get; set; }        
        public decimal EntityAmountTotal { get; set; }
        /// <summary>
        /// The nested UnitMeasure is optional, while EntityUnitMeasureCode is a non-nullable
        /// string.
        /// </summary>
        public UnitMeasureDataViewModel? UnitMeasure { get; set; }
        public string? EntityVatCode { get; set; }
        public decimal? EntityQuantity { get; set; }
        public decimal EntityAmountDiscountGrossUnitPrice { get; set; }
        public VatCodeDataViewModel? VatCode { get; set; }
        public decimal EntityAmountMerceologicalValue { get; set; }
        /// <summary>
        /// These per-line variations use the same class as the document-level
        /// DocumentDetailAmountVariationDetails array.
        /// </summary>
        public DocumentDetailAmountVariationDataViewModel[] DocumentDetailAmountVariationDetails { get; set; }
    }

    #endregion

    #region DocumentFiscalPrintDataViewModel

    public partial class DocumentFiscalPrintDataViewModel : BaseViewModel
    {
        public string EntityXzReport { get; set; }
        public string DocumentHash { get; set; }
        public int MetadataStatus { get; set; }
        /// <summary>
        /// Each print has two non-nullable DateTime values, EntityClosureDate and EntityDate, so an
        /// unset one reads as DateTime.MinValue.
        /// </summary>
        public DateTime EntityClosureDate { get; set; }
        public string? EntityDescription { get; set; }
        public int EntityPrinterNumber { get; set; }
        public string EntityPrinterProductModel { get; set; }
        /// <summary>
        /// This uuid is nullable, unlike EntityUuid, so a print record may carry EntityUuid without
        /// it.
        /// </summary>
        public string? DocumentFiscalPrintUuid { get; set; }
        public string EntityPrinterProductBrand { get; set; }
        public string EntityUuid { get; set; }
        public string EntityPrinterSerialNumber { get; set; }
        public long EntityDocumentProgressiveNumber { get; set; }
        public DateTime EntityDate { get; set; }
        public string EntityPrinterProductModelVersion { get; set; }
    }

    #endregion

    #region DocumentAmountVariationDataViewModel

    public partial class DocumentAmountVariationDataViewModel : BaseViewModel
    {
        /// <summary>
        /// A document-level variation carries a row, type, sign, value type, description and a
        /// single net unit price. It has none of the total or VAT amounts found on the per-line
        /// variation class.
        /// </summary>
        public long EntityRow { get; set; }
        public DocumentAmountVariationType EntityAmountVariationType { get; set; }
        public SignType EntitySignType { get; set; }
        public AmountValueType EntityAmountValueType { get; set; }
        public string EntityDescription { get; set; }
        public decimal EntityAmountNetUnitPrice { get; set; }
    }

    #endregion

    #region DocumentVatDataViewModel

    public partial class DocumentVatDataViewModel : BaseViewModel
    {
        /// <summary>
        /// In a VAT summary, the exempt, taxable, taxable Esigible and VAT amounts are non-nullable
        /// and read 0 when unset, while the rest are nullable.
        /// </summary>
        public decimal? EntityAmountNaturaExempt { get; set; }
        public string? EntityVatUuid { get; set; }
        public decimal EntityAmountExempt { get; set; }
        public string? EntityVatCode { get; set; }
        public decimal EntityAmountTaxableVatEsigible { get; set; }
        public decimal? EntityAmountOutOfScope { get; set; }
        public decimal? EntityAmountWithholdingDueToBeCarryForward { get; set; }
        public VatCodeDataViewModel? VatCode { get; set; }
        public decimal? EntityVatCodeVatRate { get; set; }
        public string? EntityNotes { get; set; }
        public decimal EntityAmountTaxable { get; set; }
        public decimal? EntityAmountWithholdingDueToBeCalculated { get; set; }
        public VatCollectabilityType EntityVatCollectability { get; set; }
        public decimal? EntityAmountWithholded { get; set; }
        public decimal EntityAmountVatAmount { get; set; }
    }

    #endregion

    #region DocumentAdditionalAmountDataViewModel

    public partial class DocumentAdditionalAmountDataViewModel : BaseViewModel
    {
        /// <summary>
        /// The sign is kept apart from EntityAmount, so whatever applies the amount must read both.
        /// </summary>
        public SignType EntitySignType { get; set; }
        public string EntityDescription { get; set; }
        public decimal EntityAmount { get; set; }
    }

    #endregion

    #region DocumentTransportDataDataViewModel

    public partial class DocumentTransportDataDataViewModel : BaseViewModel    
    {
        public string? DriverFiscalCode { get; set; }
        /// <summary>
        /// The carrier reuses RegistryDataViewModel, including its nested addresses, contacts and
        /// branches.
        /// </summary>
        public ZalsaTro.Shared.ViewModels.RegistryDataViewModel? Carrier { get; set; }
        public DateTime? EntityTransportDate { get; set; }
        public long? EntityRegistryUuid { get; set; }
        public string? TransportUuid { get; set; }
        public string? TransportCarrierSubjectUuid { get; set; }
        public decimal? EntityTransportLoadTons { get; set; }
        public DateOnly? EntityTransportDepartureFrom { get; set; }
        public int? EntityTransportReasonCode { get; set; }
        /// <summary>
        /// DriverLastname is the only non-nullable string here; every other transport field is
        /// nullable.
        /// </summary>
        public string DriverLastname { get; set; }
        public string? EntityTransportRegistrationPlate { get; set; }
        public string? EntityTransportLicensePlate { get; set; }
        public string? DriverFirstname { get; set; }
        public string? CarrierFiscalCode { get; set; }
        public DateTime? EntityDriverProvisionDateOf { get; set; }
        public string? EntityTransportVehicleBrand { get; set; }
    }
    #endregion

    #region DocumentPaymentModeDataViewModel

    public partial class DocumentPaymentModeDataViewModel : BaseViewModel
    {
        public string? EntityBankCoordinates { get; set; }
        public decimal EntityAmountAmount { get; set; }
        public DateTime? EntityDate { get; set; }
        public string? EntityDescription { get; set; }
        public string EntityUuid { get; set; }
        /// <summary>
        /// The nested PaymentMode is optional, while EntityPaymentModeUuid is a non-nullable
        /// string, and the two are set independently.
        /// </summary>
        public ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel? PaymentMode { get; set; }
        public string EntityPaymentModeUuid { get; set; }
        public string? EntityNotes { get; set; }
        /// <summary>
        /// A nullable bool has three states: true, false and unset.
        /// </summary>
        public bool? EntityIsBankingDetailsUpdated { get; set; }
    }

    #endregion

    #region DocumentPaymentScheduleDataViewModel

    public partial class DocumentPaymentScheduleDataViewModel : BaseViewModel
    {
        public decimal? EntityAmountPaid { get; set; }
        public decimal EntityAmount { get; set; }
        public string? EntityPaymentModeUuid { get; set; }
        /// <summary>
        /// The due date is a non-nullable DateOnly, so an unset value reads as DateOnly.MinValue.
        /// Paid and due amounts are nullable, and nothing here sums them against EntityAmount.
        /// </summary>
        public DateOnly EntityPaymentDue { get; set; }
        public decimal? EntityAmountDue { get; set; }
        public string EntityPaymentModeCode { get; set; }
        public string EntityPaymentScheduleDescription { get; set; }
    }

    #endregion

    #region DocumentTypeDataViewModel

    public partial class DocumentTypeDataViewModel : BaseViewModel
    {
        public EntityMappingDataViewModel[]? Mappings { get; set; }
    }

    #endregion
}
