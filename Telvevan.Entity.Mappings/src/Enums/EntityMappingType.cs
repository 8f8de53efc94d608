/*
 * Mapping types that requests filter by, each with an explicit value from 1 to 11, so reordering
 * or inserting members leaves the existing numbers unchanged.
 */
namespace Telvevan.Entity.Mappings.Enums;

public enum EntityMappingType
{
    ThirdPartyIntegrationSdI = 1,
    ExcludeFromLiquidationTaxableAmounts = 2,
    AdditionalAmountItalianAccountingType = 3,
    ThirdPartyIntegrationZucchettiSuite = 4,
    ThirdPartyIntegrationSlope = 5,
    VatDeclarationFields = 6,
    VatUseSpecification = 7,
    VatCodeIsReverseCharge = 8,
    ReclassificationAccountOrdinaryCee = 9,
    ReclassificationAccountReducedCee = 10,
    ThirdPartyIntegrationAlloggiatiWeb = 11
}
