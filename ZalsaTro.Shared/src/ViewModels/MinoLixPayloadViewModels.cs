/*
 * Plain data classes carry payment modes, registry records with their addresses and contacts,
 * attachments, raw configuration values, entity mappings, units of measure, VAT codes and
 * workstations, with no behaviour beyond auto-properties. Several of them hold nested arrays of
 * other classes in this file, such as registry addresses and contacts, and entity mappings. The
 * array properties start as empty arrays, so an instance built in code, or read from JSON without
 * that property, can be iterated straight away. A System.Text.Json source-generated context lists
 * the root payload types for serialization.
 */
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Enums;
using Telvevan.MVVM.ViewModels;
using System.Text.Json.Serialization;

namespace ZalsaTro.Shared.ViewModels
{
    public class PaymentModeDataViewModel
    {
        public int PaymentModeId { get; set; }
        public string? Code { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// Starts empty rather than null; assigning null through the setter is still allowed.
        /// </summary>
        public EntityMappingDataViewModel[] Mappings { get; set; } = [];
    }

    /// <summary>
    /// Implementing IAddress lets this object be passed wherever the MVVM library expects an
    /// address.
    /// </summary>
    public class RegistryAddressDataViewModel : IAddress
    {
        public AddressType Type { get; set; }
        public string? Address { get; set; }
        public string? PostalCode { get; set; }
        public string? CityName { get; set; }
        /// <summary>
        /// Province and nation codes are kept as free strings; nothing here checks their format.
        /// </summary>
        public string? ProvinceISOCode { get; set; }
        public string? NationISOCode { get; set; }
    }

    public class RegistryContactDataViewModel
    {
        public long RegistryContactId { get; set; }
        public MacroContactType Type { get; set; }
        public string? ContactTypeDescription { get; set; }
        public string? Value { get; set; }
    }

    public class RegistryDataViewModel
    {
        public long? RegistryId { get; set; }
        public string? BusinessName { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? VatNumber { get; set; }
        public string? FiscalCode { get; set; }
        public LegalStatusType LegalStatus { get; set; }
        public int? RegistryTypeId { get; set; }
        public int? CitizenshipNationId { get; set; }
        /// <summary>
        /// Addresses and contacts are nested arrays, so a whole registry record travels as one
        /// object graph.
        /// </summary>
        public RegistryAddressDataViewModel[] Addresses { get; set; } = [];
        public RegistryContactDataViewModel[] Contacts { get; set; } = [];
    }

    public class AttachmentDataViewModel
    {
        public string? FileName { get; set; }
        public string? StorageFilePath { get; set; }
    }

    public class EntityConfigurationRawValueViewModel
    {
        public int ConfigurationParameterType { get; set; }
        public Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType ValueType { get; set; }
        public string? GroupId { get; set; }
        /// <summary>
        /// The value stays a raw string here; nothing in this class converts it to match ValueType.
        /// </summary>
        public string? Value { get; set; }
    }

    public class EntityMappingDataViewModel
    {
        public Telvevan.Entity.Mappings.Enums.EntityMappingType Type { get; set; }
        /// <summary>
        /// SubType is nullable, so a mapping may carry no subtype, while Type and ValueType always
        /// hold an enum value, defaulting to zero.
        /// </summary>
        public Telvevan.Entity.Mappings.Enums.EntityMappingSubType? SubType { get; set; }
        public Telvevan.Entity.Mappings.Enums.EntityMappingValueType ValueType { get; set; }
        public string? Value { get; set; }
    }

    public class UnitMeasureDataViewModel
    {
        public int? UnitMeasureId { get; set; }
        public string? Code { get; set; }
        public string? Description { get; set; }
        public string? Symbol { get; set; }
    }

    public class VatCodeDataViewModel
    {
        public int VatCodeId { get; set; }
        public string? Code { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// decimal keeps a rate such as 22.00 exact, with none of the binary rounding a double
        /// would add.
        /// </summary>
        public decimal Value { get; set; }
        public EntityMappingDataViewModel[] Mappings { get; set; } = [];
    }

    public class WorkstationDataViewModel
    {
        public int WorkstationId { get; set; }
        public string? Code { get; set; }
        public string? Description { get; set; }
        public EntityMappingDataViewModel[] Mappings { get; set; } = [];
    }

    [JsonSerializable(typeof(EmptyViewModel))]
    [JsonSerializable(typeof(RequestDevicePairParamsViewModel))]
    [JsonSerializable(typeof(RequestDevicePairResultViewModel))]
    [JsonSerializable(typeof(DeviceConfigurationDataViewModel[]))]
    [JsonSerializable(typeof(DocumentDataViewModel))]
    [JsonSerializable(typeof(DocumentFiscalPrintBeginParamsViewModel))]
    [JsonSerializable(typeof(DocumentFiscalPrintCompleteParamsViewModel))]
    public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext
    {
    }
}
