/*
 * Holds reference records used around documents: attachments, buildings, device configurations,
 * configuration and mapping entries, registries with their addresses and contacts, device pairing
 * requests and results, units of measure, VAT codes and workstations. Each class derives from
 * BaseViewModel and has only auto-properties with no logic, so every value is whatever a caller or
 * the deserializer assigned. Several classes nest others as arrays. Buildings and workstations
 * hold EntityMappingDataViewModel entries, and device configurations hold
 * EntityConfigurationRawValueViewModel entries. A registry holds addresses, contacts and branch
 * registries of its own type.
 */
using System;
using Telvevan.Entity.Configuration.DTO;
using Telvevan.Entity.Mappings.Enums;
using Telvevan.MVVM.ViewModels;

namespace ZalsaTro.Shared.ViewModels
{
    #region AttachmentDataViewModel

    public partial class AttachmentDataViewModel : BaseViewModel
    {
        /// <summary>
        /// All three are plain strings with no initializer, so a new instance holds null in each
        /// until it is set. Nothing here checks Type against Name or Value.
        /// </summary>
        public string Type { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    #endregion

    #region BuildingDataViewModels

    public partial class BuildingDataViewModel : BaseViewModel
    {
        /// <summary>
        /// This is an int, not an int?, so a missing value reads as 0 and cannot be told apart from
        /// an explicit 0. RegistryDataViewModel and DocumentDataViewModel use int? for a property
        /// of the same name.
        /// </summary>
        public int MetadataSyncStatus { get; set; }
        public string BuildingUuid { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Null means no list was given, while an empty array means a list with no entries, so code
        /// that iterates this must check for null first.
        /// </summary>
        public EntityMappingDataViewModel[]? Mappings { get; set; }
    }

    #endregion

    #region DeviceConfigurationDataViewModel

    public partial class DeviceConfigurationDataViewModel : BaseViewModel
    {
        public int MetadataStatus { get; set; }
        public Telvevan.Device.Enums.DeviceType Type { get; set; }
        /// <summary>
        /// This is the only nullable Metadata field here, so a null retry count differs from zero
        /// retries, while MetadataStatus falls back to 0 when unset.
        /// </summary>
        public int? MetadataNumberOfSyncRetry { get; set; }
        public string MetadataUuid { get; set; }
        public string Source { get; set; }
        public string DeviceConfigurationUuid { get; set; }
        /// <summary>
        /// Each raw entry carries its own EntityOrderIndex, and nothing here sorts the array by it.
        /// </summary>
        public EntityConfigurationRawValueViewModel[]? Configuration { get; set; }
    }

    #endregion

    #region EntityConfigurationRawValueViewModel

    public partial class EntityConfigurationRawValueViewModel : BaseViewModel
    {
        public int EntityOrderIndex { get; set; }
        /// <summary>
        /// The declared value type sits beside EntityValue, which is always kept as a string, so
        /// any conversion is left to whoever reads the entry.
        /// </summary>
        public EntityConfigurationParameterValueType EntityValueType { get; set; }
        public string EntityName { get; set; }
        public string EntityValue { get; set; }
    }

    #endregion

    #region EntityMappingDataViewModel

    public partial class EntityMappingDataViewModel : BaseViewModel
    {
        public EntityMappingType EntityType { get; set; }
        /// <summary>
        /// This is the only nullable enum in a mapping entry, so null means no sub-type. EntityType
        /// and EntityValueType always hold some member and take the enum's zero value when unset.
        /// </summary>
        public EntityMappingSubType? EntitySubType { get; set; }
        public EntityMappingValueType EntityValueType { get; set; }
        public string EntityName { get; set; }
        public string EntityValue { get; set; }
    }

    #endregion

    #region RegistryAddressDataViewModel

    public partial class RegistryAddressDataViewModel : BaseViewModel
    {
        public string Address { get; set; }
        public string City { get; set; }
        public Telvevan.MVVM.Enums.AddressType Type { get; set; }
        public string StateCode { get; set; }
        public string Province { get; set; }
        public string ResidentialCode { get; set; }
        public string CountryCode { get; set; }
        public string PostalCode { get; set; }
    }

    #endregion

    #region RegistryContactDataViewModel

    public partial class RegistryContactDataViewModel : BaseViewModel
    {
        public long? EntityRow { get; set; }
        public Telvevan.MVVM.Enums.MacroContactType EntityType { get; set; }
        public string? EntityWebsite { get; set; }
        public string? EntityEmail { get; set; }
        public string? EntityCertifiedEmail { get; set; }
        public string? EntityPhone { get; set; }
        public string? EntityFax { get; set; }
    }

    #endregion

    #region RegistryDataViewModel

    public partial class RegistryDataViewModel : BaseViewModel
    {
        /// <summary>
        /// Most text fields on a registry are nullable. Only VatNumber, Lastname, Description, Uuid
        /// and Source are declared non-nullable.
        /// </summary>
        public string? Firstname { get; set; }
        public int? MetadataSyncStatus { get; set; }
        public string? PersonalCountryCode { get; set; }
        public string VatNumber { get; set; }
        public string Lastname { get; set; }
        public string? PersonalCity { get; set; }
        public string? SocialCapitalAmount { get; set; }
        public long? ExternalId { get; set; }
        public string Description { get; set; }
        public string? LegalRepresentativeTaxCode { get; set; }
        public string Uuid { get; set; }
        public string? LegalRepresentativeFrom { get; set; }
        public string? PersonalProvinceCode { get; set; }
        public Telvevan.MVVM.Enums.LegalStatusType? LegalStatus { get; set; }
        public RegistryAddressDataViewModel[]? Addresses { get; set; }
        public RegistryContactDataViewModel[]? Contacts { get; set; }
        public int MetadataStatus { get; set; }
        public string? LegalRepresentativeTo { get; set; }
        public string? RegistryUuid { get; set; }
        public string? EntityTaxCode { get; set; }
        public int? MetadataNumberOfSyncRetry { get; set; }
        public string? StableOrganization { get; set; }
        public string? PersonalPostalCode { get; set; }
        /// <summary>
        /// Branches use this same class, so a registry can hold a tree of branch registries, each
        /// with its own addresses, contacts and branches. Each level adds one level of JSON
        /// nesting.
        /// </summary>
        public RegistryDataViewModel[]? Branches { get; set; }
        public string Source { get; set; }
    }

    #endregion

    #region RequestDevicePairParamsViewModel

    public partial class RequestDevicePairParamsViewModel : BaseViewModel
    {
        /// <summary>
        /// Every pairing input is optional except UserReferenceUuid, the one non-nullable string.
        /// </summary>
        public string? BusinessName { get; set; }
        public string? Firstname { get; set; }
        public string? PairKey { get; set; }
        public string? Lastname { get; set; }
        public string? AccountId { get; set; }
        public string? AccountCountryCode { get; set; }
        public string UserReferenceUuid { get; set; }
    }

    #endregion

    #region RequestDevicePairResultViewModel

    public partial class RequestDevicePairResultViewModel : BaseViewModel
    {
        /// <summary>
        /// This shares the UserReferenceUuid property with RequestDevicePairParamsViewModel. The
        /// license fields below are nullable and stay null when they are not supplied.
        /// </summary>
        public string UserReferenceUuid { get; set; }
        public System.DateTime? WorkstationLicenseValidTo { get; set; }
        public string? Result { get; set; }
        public string? WorkstationLicenseNumber { get; set; }
    }

    #endregion

    #region UnitMeasureDataViewModel

    public partial class UnitMeasureDataViewModel : BaseViewModel
    {
        public int MetadataSyncStatus { get; set; }
        /// <summary>
        /// DateOnly has no time of day or offset. Both bounds are nullable, so either end of the
        /// validity range can be absent.
        /// </summary>
        public DateOnly? EntityValidUntil { get; set; }
        public DateOnly? EntityValidFrom { get; set; }
        public string UnitMeasureReferenceUuid { get; set; }
        public string EntityCode { get; set; }
        public string EntityDescription { get; set; }
    }

    #endregion

    #region VatCodeDataViewModel

    public partial class VatCodeDataViewModel : BaseViewModel
    {
        public int MetadataStatus { get; set; }
        /// <summary>
        /// Rate and tax are decimal, so a value like 0.1 is held exactly in base 10 rather than as
        /// a binary floating-point approximation.
        /// </summary>
        public decimal EntityRate { get; set; }
        public decimal EntityTax { get; set; }
        public string VatCodeUuid { get; set; }
        public int? MetadataNumberOfSyncRetry { get; set; }
        public string EntityCode { get; set; }
        public string? EntityNatura { get; set; }
        public string EntityDescription { get; set; }
    }

    #endregion

    #region WorkstationDataViewModel

    public partial class WorkstationDataViewModel : BaseViewModel
    {
        public int MetadataSyncStatus { get; set; }
        /// <summary>
        /// This class has the same shape as BuildingDataViewModel, except that WorkstationNumber
        /// takes the place of BuildingUuid.
        /// </summary>
        public int WorkstationNumber { get; set; }
        public string Name { get; set; }
        public EntityMappingDataViewModel[]? Mappings { get; set; }
    }

    #endregion
}
