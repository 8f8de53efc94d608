/*
 * Entity kinds that can be named in a deletion, numbered 1 to 68 without gaps, each with a display
 * key made of the member name and _EntityDeletionEntityType; the default 0 matches no member.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum EntityDeletionEntityType
{
    /// <summary>
    /// Members 1 to 64 carry the same names and numbers as in EntityExistenceEntityType, so within
    /// that range a value can be cast between the two enums and keep its meaning.
    /// </summary>
    [Display(Name = "CostsRevenuesReclassification_EntityDeletionEntityType")]
    CostsRevenuesReclassification = 1,

    [Display(Name = "CostsRevenuesReclassificationCenter_EntityDeletionEntityType")]
    CostsRevenuesReclassificationCenter = 2,

    [Display(Name = "ItemLevel_EntityDeletionEntityType")]
    ItemLevel = 3,

    /// <summary>
    /// AnalyticsLabelType (4) and AnalyticsLabel (15) are separate kinds whose names differ only by
    /// the suffix.
    /// </summary>
    [Display(Name = "AnalyticsLabelType_EntityDeletionEntityType")]
    AnalyticsLabelType = 4,

    [Display(Name = "RegistryType_EntityDeletionEntityType")]
    RegistryType = 5,

    [Display(Name = "PaymentMode_EntityDeletionEntityType")]
    PaymentMode = 6,

    [Display(Name = "FinancialMovementType_EntityDeletionEntityType")]
    FinancialMovementType = 7,

    [Display(Name = "FinancialEntity_EntityDeletionEntityType")]
    FinancialEntity = 8,

    [Display(Name = "UnitMeasure_EntityDeletionEntityType")]
    UnitMeasure = 9,

    [Display(Name = "Appellative_EntityDeletionEntityType")]
    Appellative = 10,

    [Display(Name = "ContactType_EntityDeletionEntityType")]
    ContactType = 11,

    [Display(Name = "IdentityDocumentType_EntityDeletionEntityType")]
    IdentityDocumentType = 12,

    /// <summary>
    /// Registry (13) is a different kind from RegistryType (5) and RegistryNumericalSeries (35).
    /// </summary>
    [Display(Name = "Registry_EntityDeletionEntityType")]
    Registry = 13,

    [Display(Name = "Account_EntityDeletionEntityType")]
    Account = 14,

    [Display(Name = "AnalyticsLabel_EntityDeletionEntityType")]
    AnalyticsLabel = 15,

    [Display(Name = "AnalyticsFormula_EntityDeletionEntityType")]
    AnalyticsFormula = 16,

    [Display(Name = "VatBook_EntityDeletionEntityType")]
    VatBook = 17,

    [Display(Name = "Item_EntityDeletionEntityType")]
    Item = 18,

    [Display(Name = "PriceList_EntityDeletionEntityType")]
    PriceList = 19,

    [Display(Name = "DocumentAdditionalAmount_EntityDeletionEntityType")]
    DocumentAdditionalAmount = 20,

    [Display(Name = "DocumentType_EntityDeletionEntityType")]
    DocumentType = 21,

    [Display(Name = "Dashboard_EntityDeletionEntityType")]
    Dashboard = 22,

    [Display(Name = "DocumentLabelRule_EntityDeletionEntityType")]
    DocumentLabelRule = 23,

    [Display(Name = "AccountingReason_EntityDeletionEntityType")]
    AccountingReason = 24,

    [Display(Name = "VatCode_EntityDeletionEntityType")]
    VatCode = 25,

    [Display(Name = "Building_EntityDeletionEntityType")]
    Building = 26,

    [Display(Name = "Workstation_EntityDeletionEntityType")]
    Workstation = 27,

    [Display(Name = "ApiKey_EntityDeletionEntityType")]
    ApiKey = 28,

    [Display(Name = "CompanyRole_EntityDeletionEntityType")]
    CompanyRole = 29,

    [Display(Name = "CompanyUser_EntityDeletionEntityType")]
    CompanyUser = 30,

    [Display(Name = "Dataset_EntityDeletionEntityType")]
    Dataset = 31,

    [Display(Name = "Widget_EntityDeletionEntityType")]
    Widget = 32,

    [Display(Name = "PrimeEntry_EntityDeletionEntityType")]
    PrimeEntry = 33,

    [Display(Name = "AccountingNumericalSeries_EntityDeletionEntityType")]
    AccountingNumericalSeries = 34,

    [Display(Name = "RegistryNumericalSeries_EntityDeletionEntityType")]
    RegistryNumericalSeries = 35,

    [Display(Name = "AccountingPeriod_EntityDeletionEntityType")]
    AccountingPeriod = 36,

    [Display(Name = "Project_EntityDeletionEntityType")]
    Project = 37,

    [Display(Name = "VatCodeGroup_EntityDeletionEntityType")]
    VatCodeGroup = 38,

    [Display(Name = "ResourceGroup_EntityDeletionEntityType")]
    ResourceGroup = 39,

    [Display(Name = "ResourceType_EntityDeletionEntityType")]
    ResourceType = 40,

    [Display(Name = "Resource_EntityDeletionEntityType")]
    Resource = 41,

    [Display(Name = "ReclassificationAccounts_EntityDeletionEntityType")]
    ReclassificationAccounts = 42,

    [Display(Name = "ReclassificationAccountsAccount_EntityDeletionEntityType")]
    ReclassificationAccountsAccount = 43,

    [Display(Name = "Area_EntityDeletionEntityType")]
    Area = 44,

    [Display(Name = "Amenity_EntityDeletionEntityType")]
    Amenity = 45,

    [Display(Name = "OccupantType_EntityDeletionEntityType")]
    OccupantType = 46,

    [Display(Name = "CostsRevenuesManualEntry_EntityDeletionEntityType")]
    CostsRevenuesManualEntry = 47,

    [Display(Name = "CancellationPolicy_EntityDeletionEntityType")]
    CancellationPolicy = 48,

    [Display(Name = "DepositPolicy_EntityDeletionEntityType")]
    DepositPolicy = 49,

    [Display(Name = "MarketSegment_EntityDeletionEntityType")]
    MarketSegment = 50,

    [Display(Name = "ReservationChannel_EntityDeletionEntityType")]
    ReservationChannel = 51,

    [Display(Name = "AdvertisingMedia_EntityDeletionEntityType")]
    AdvertisingMedia = 52,

    [Display(Name = "ResourceSetup_EntityDeletionEntityType")]
    ResourceSetup = 53,

    [Display(Name = "Event_EntityDeletionEntityType")]
    Event = 54,

    [Display(Name = "RatePlan_EntityDeletionEntityType")]
    RatePlan = 55,

    [Display(Name = "RateTemplate_EntityDeletionEntityType")]
    RateTemplate = 56,

    [Display(Name = "RatePlanType_EntityDeletionEntityType")]
    RatePlanType = 57,

    [Display(Name = "OutOfOrder_EntityDeletionEntityType")]
    OutOfOrder = 58,

    [Display(Name = "Reason_EntityDeletionEntityType")]
    Reason = 59,

    [Display(Name = "PriceListRule_EntityDeletionEntityType")]
    PriceListRule = 60,

    [Display(Name = "Bill_EntityDeletionEntityType")]
    Bill = 61,

    [Display(Name = "Device_EntityDeletionEntityType")]
    Device = 62,

    [Display(Name = "Reservation_EntityDeletionEntityType")]
    Reservation = 63,

    [Display(Name = "ReservationDetail_EntityDeletionEntityType")]
    ReservationDetail = 64,

    /// <summary>
    /// From here the two enums part ways: 65 is Outstanding here but Document in
    /// EntityExistenceEntityType, and Outstanding has no counterpart there.
    /// </summary>
    [Display(Name = "Outstanding_EntityDeletionEntityType")]
    Outstanding = 65,

    /// <summary>
    /// Contract is 66 here and 70 in EntityExistenceEntityType; cast by number into that enum, 66
    /// reads as FinancialMovement, so map such values by name.
    /// </summary>
    [Display(Name = "Contract_EntityDeletionEntityType")]
    Contract = 66,

    /// <summary>
    /// AdditionalAmount is 67 here and 71 in EntityExistenceEntityType, where 67 is
    /// PaymentSchedule.
    /// </summary>
    [Display(Name = "AdditionalAmount_EntityDeletionEntityType")]
    AdditionalAmount = 67,

    /// <summary>
    /// DocumentPresentationMode exists only in this enum, and its 68 is ChartOfAccounts in
    /// EntityExistenceEntityType. The trailing comma lets a new member be appended; it should take
    /// 69, since an already used number would compile but make two names share one value.
    /// </summary>
    [Display(Name = "DocumentPresentationMode_EntityDeletionEntityType")]
    DocumentPresentationMode = 68,
}
