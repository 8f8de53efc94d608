/*
 * Mapping subtypes, each numbered explicitly from 1, used as an optional refinement of a mapping
 * type.
 */
namespace Telvevan.Entity.Mappings.Enums;

public enum EntityMappingSubType
{
    ThirdPartyIntegrationSdIAdditionalAmountProvidentFundType = 1,
    ThirdPartyIntegrationSdIAdditionalAmountWithholdingTaxType = 2,
    ThirdPartyIntegrationSdIAdditionalAmountWithholdingTaxPaymentReason = 3
}
