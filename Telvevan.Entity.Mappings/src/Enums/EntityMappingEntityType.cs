/*
 * Kinds of entity a mapping can attach to; only the first three values are explicit, so the rest
 * count on from 3, making DocumentType 4 and AdvertisingMedia 15.
 */
namespace Telvevan.Entity.Mappings.Enums;

public enum EntityMappingEntityType
{
    VatCode = 1,
    PaymentMode = 2,
    UnitMeasure = 3,
    DocumentType,
    DocumentAdditionalAmount,
    Building,
    Workstation,
    ReclassificationAccount,
    FinancialMovementType,
    IdentityDocumentType,
    City,
    Nation,
    ReservationChannel,
    MarketSegment,
    AdvertisingMedia
}
