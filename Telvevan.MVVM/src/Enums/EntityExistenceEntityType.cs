/*
 * Entity kinds whose existence can be checked, numbered 1 to 71 without gaps; this is the key type
 * of the dictionary returned by ICheckEntitiesExistenceManager, and each display key is the member
 * name plus _EntityExistenceEntityType.
 */
using System.ComponentModel.DataAnnotations;

namespace Telvevan.MVVM.Enums;

public enum EntityExistenceEntityType
{
    /// <summary>
    /// Values 1 to 64 match EntityDeletionEntityType member for member, name and number alike; the
    /// default 0 matches no member.
    /// </summary>
    [Display(Name = "CostsRevenuesReclassification_EntityExistenceEntityType")]
    CostsRevenuesReclassification = 1,

    [Display(Name = "CostsRevenuesReclassificationCenter_EntityExistenceEntityType")]
    CostsRevenuesReclassificationCenter = 2,

    [Display(Name = "ItemLevel_EntityExistenceEntityType")]
    ItemLevel = 3,

    [Display(Name = "AnalyticsLabelType_EntityExistenceEntityType")]
    AnalyticsLabelType = 4,

    [Display(Name = "RegistryType_EntityExistenceEntityType")]
    RegistryType = 5,

    [Display(Name = "PaymentMode_EntityExistenceEntityType")]
    PaymentMode = 6,

    [Display(Name = "FinancialMovementType_EntityExistenceEntityType")]
    FinancialMovementType = 7,

    [Display(Name = "FinancialEntity_EntityExistenceEntityType")]
    FinancialEntity = 8,

    [Display(Name = "UnitMeasure_EntityExistenceEntityType")]
    UnitMeasure = 9,

    [Display(Name = "Appellative_EntityExistenceEntityType")]
    Appellative = 10,

    [Display(Name = "ContactType_EntityExistenceEntityType")]
    ContactType = 11,

    [Display(Name = "IdentityDocumentType_EntityExistenceEntityType")]
    IdentityDocumentType = 12,

    [Display(Name = "Registry_EntityExistenceEntityType")]
    Registry = 13,

    [Display(Name = "Account_EntityExistenceEntityType")]
    Account = 14,

    [Display(Name = "AnalyticsLabel_EntityExistenceEntityType")]
    AnalyticsLabel = 15,

    [Display(Name = "AnalyticsFormula_EntityExistenceEntityType")]
    AnalyticsFormula = 16,

    [Display(Name = "VatBook_EntityExistenceEntityType")]
    VatBook = 17,

    /// <summary>
    /// Item (18) and ItemLevel (3) are separate kinds, as are Resource (41), ResourceType (40),
    /// ResourceGroup (39) and ResourceSetup (53).
    /// </summary>
    [Display(Name = "Item_EntityExistenceEntityType")]
    Item = 18,

    [Display(Name = "PriceList_EntityExistenceEntityType")]
    PriceList = 19,

    [Display(Name = "DocumentAdditionalAmount_EntityExistenceEntityType")]
    DocumentAdditionalAmount = 20,

    [Display(Name = "DocumentType_EntityExistenceEntityType")]
    DocumentType = 21,

    [Display(Name = "Dashboard_EntityExistenceEntityType")]
    Dashboard = 22,

    [Display(Name = "DocumentLabelRule_EntityExistenceEntityType")]
    DocumentLabelRule = 23,

    [Display(Name = "AccountingReason_EntityExistenceEntityType")]
    AccountingReason = 24,

    [Display(Name = "VatCode_EntityExistenceEntityType")]
    VatCode = 25,

    [Display(Name = "Building_EntityExistenceEntityType")]
    Building = 26,

    [Display(Name = "Workstation_EntityExistenceEntityType")]
    Workstation = 27,

    [Display(Name = "ApiKey_EntityExistenceEntityType")]
    ApiKey = 28,

    [Display(Name = "CompanyRole_EntityExistenceEntityType")]
    CompanyRole = 29,

    [Display(Name = "CompanyUser_EntityExistenceEntityType")]
    CompanyUser = 30,

    [Display(Name = "Dataset_EntityExistenceEntityType")]
    Dataset = 31,

    [Display(Name = "Widget_EntityExistenceEntityType")]
    Widget = 32,

    [Display(Name = "PrimeEntry_EntityExistenceEntityType")]
    PrimeEntry = 33,

    [Display(Name = "AccountingNumericalSeries_EntityExistenceEntityType")]
    AccountingNumericalSeries = 34,

    [Display(Name = "RegistryNumericalSeries_EntityExistenceEntityType")]
    RegistryNumericalSeries = 35,

    [Display(Name = "AccountingPeriod_EntityExistenceEntityType")]
    AccountingPeriod = 36,

    [Display(Name = "Project_EntityExistenceEntityType")]
    Project = 37,

    [Display(Name = "VatCodeGroup_EntityExistenceEntityType")]
    VatCodeGroup = 38,

    [Display(Name = "ResourceGroup_EntityExistenceEntityType")]
    ResourceGroup = 39,

    [Display(Name = "ResourceType_EntityExistenceEntityType")]
    ResourceType = 40,

    [Display(Name = "Resource_EntityExistenceEntityType")]
    Resource = 41,

    [Display(Name = "ReclassificationAccounts_EntityExistenceEntityType")]
    ReclassificationAccounts = 42,

    [Display(Name = "ReclassificationAccountsAccount_EntityExistenceEntityType")]
    ReclassificationAccountsAccount = 43,

    [Display(Name = "Area_EntityExistenceEntityType")]
    Area = 44,

    [Display(Name = "Amenity_EntityExistenceEntityType")]
    Amenity = 45,

    [Display(Name = "OccupantType_EntityExistenceEntityType")]
    OccupantType = 46,

    [Display(Name = "CostsRevenuesManualEntry_EntityExistenceEntityType")]
    CostsRevenuesManualEntry = 47,

    [Display(Name = "CancellationPolicy_EntityExistenceEntityType")]
    CancellationPolicy = 48,

    [Display(Name = "DepositPolicy_EntityExistenceEntityType")]
    DepositPolicy = 49,

    [Display(Name = "MarketSegment_EntityExistenceEntityType")]
    MarketSegment = 50,

    [Display(Name = "ReservationChannel_EntityExistenceEntityType")]
    ReservationChannel = 51,

    [Display(Name = "AdvertisingMedia_EntityExistenceEntityType")]
    AdvertisingMedia = 52,

    [Display(Name = "ResourceSetup_EntityExistenceEntityType")]
    ResourceSetup = 53,

    [Display(Name = "Event_EntityExistenceEntityType")]
    Event = 54,

    [Display(Name = "RatePlan_EntityExistenceEntityType")]
    RatePlan = 55,

    [Display(Name = "RateTemplate_EntityExistenceEntityType")]
    RateTemplate = 56,

    [Display(Name = "RatePlanType_EntityExistenceEntityType")]
    RatePlanType = 57,

    [Display(Name = "OutOfOrder_EntityExistenceEntityType")]
    OutOfOrder = 58,

    [Display(Name = "Reason_EntityExistenceEntityType")]
    Reason = 59,

    [Display(Name = "PriceListRule_EntityExistenceEntityType")]
    PriceListRule = 60,

    [Display(Name = "Bill_EntityExistenceEntityType")]
    Bill = 61,

    [Display(Name = "Device_EntityExistenceEntityType")]
    Device = 62,

    [Display(Name = "Reservation_EntityExistenceEntityType")]
    Reservation = 63,

    [Display(Name = "ReservationDetail_EntityExistenceEntityType")]
    ReservationDetail = 64,

    /// <summary>
    /// Document through BillClosing (65 to 69) have no counterpart in EntityDeletionEntityType,
    /// which gives 65 to 68 to other names, 65 being Outstanding there.
    /// </summary>
    [Display(Name = "Document_EntityExistenceEntityType")]
    Document = 65,

    [Display(Name = "FinancialMovement_EntityExistenceEntityType")]
    FinancialMovement = 66,

    [Display(Name = "PaymentSchedule_EntityExistenceEntityType")]
    PaymentSchedule = 67,

    /// <summary>
    /// ChartOfAccounts takes 68, the number EntityDeletionEntityType gives to
    /// DocumentPresentationMode.
    /// </summary>
    [Display(Name = "ChartOfAccounts_EntityExistenceEntityType")]
    ChartOfAccounts = 68,

    [Display(Name = "BillClosing_EntityExistenceEntityType")]
    BillClosing = 69,

    /// <summary>
    /// Contract is 70 here but 66 in EntityDeletionEntityType, so a deletion value cast by number
    /// lands on FinancialMovement instead; convert by name.
    /// </summary>
    [Display(Name = "Contract_EntityExistenceEntityType")]
    Contract = 70,

    /// <summary>
    /// AdditionalAmount is 71 here and 67 in EntityDeletionEntityType, a number that reads as
    /// PaymentSchedule in this enum. A new member should take 72, an unused number, so existing
    /// values keep their meaning.
    /// </summary>
    [Display(Name = "AdditionalAmount_EntityExistenceEntityType")]
    AdditionalAmount = 71
}
