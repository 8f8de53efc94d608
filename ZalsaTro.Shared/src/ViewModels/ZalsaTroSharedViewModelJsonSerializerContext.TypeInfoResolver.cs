using System;
using System.CodeDom.Compiler;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZalsaTro.Shared.ViewModels;

[JsonSerializable(typeof(Telvevan.MVVM.ViewModels.EmptyViewModel))]
[JsonSerializable(typeof(RequestDevicePairParamsViewModel))]
[JsonSerializable(typeof(RequestDevicePairResultViewModel))]
[JsonSerializable(typeof(DeviceConfigurationDataViewModel[]))]
[JsonSerializable(typeof(DocumentDataViewModel))]
[JsonSerializable(typeof(DocumentFiscalPrintBeginParamsViewModel))]
[JsonSerializable(typeof(DocumentFiscalPrintCompleteParamsViewModel))]
[GeneratedCode("System.Text.Json.SourceGeneration", "10.0.15.2326")]
public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    #region private methods


    private static bool TryGetTypeInfoForRuntimeCustomConverter<TJsonMetadataType>(JsonSerializerOptions options, out JsonTypeInfo<TJsonMetadataType> jsonTypeInfo)
    {
        JsonConverter converter = GetRuntimeConverterForType(typeof(TJsonMetadataType), options);
        if (converter is not null)
        {
            jsonTypeInfo = JsonMetadataServices.CreateValueInfo<TJsonMetadataType>(options, converter);
            return true;
        }

        jsonTypeInfo = null;
        return false;
    }


    private static JsonConverter GetRuntimeConverterForType(Type type, JsonSerializerOptions options)
    {
        for (int i = 0; i < options.Converters.Count; i++)
        {
            JsonConverter? localConverter = options.Converters[i];
            if (localConverter?.CanConvert(type) == true)
            {
                return ExpandConverter(type, localConverter, options, validateCanConvert: false);
            }
        }

        return null;
    }


    private static JsonConverter ExpandConverter(Type type, JsonConverter converter, JsonSerializerOptions options, bool validateCanConvert = true)
    {
        if (validateCanConvert && !converter.CanConvert(type))
        {
            throw new InvalidOperationException(string.Format("The converter '{0}' is not compatible with the type '{1}'.", converter.GetType(), type));
        }

        if (converter is JsonConverterFactory factory)
        {
            converter = factory.CreateConverter(type, options);
            if (converter is null || converter is JsonConverterFactory)
            {
                throw new InvalidOperationException(string.Format("The converter '{0}' cannot return null or a JsonConverterFactory instance.", factory.GetType()));
            }
        }

        return converter;
    }


    #endregion


    #region constructor


    public ZalsaTroSharedViewModelJsonSerializerContext(JsonSerializerOptions options) : base(options)
    {
    }


    #endregion


    #region properties


    public JsonTypeInfo<AttachmentDataViewModel> AttachmentDataViewModel { get; }

    public JsonTypeInfo<BuildingDataViewModel> BuildingDataViewModel { get; }

    public JsonTypeInfo<DeviceConfigurationDataViewModel> DeviceConfigurationDataViewModel { get; }

    public JsonTypeInfo<DocumentAdditionalAmountDataViewModel> DocumentAdditionalAmountDataViewModel { get; }

    public JsonTypeInfo<DocumentAmountVariationDataViewModel> DocumentAmountVariationDataViewModel { get; }

    public JsonTypeInfo<DocumentDataViewModel> DocumentDataViewModel { get; }

    public JsonTypeInfo<DocumentDetailAmountVariationDataViewModel> DocumentDetailAmountVariationDataViewModel { get; }

    public JsonTypeInfo<DocumentDetailDataViewModel> DocumentDetailDataViewModel { get; }

    public JsonTypeInfo<DocumentFiscalPrintBeginParamsViewModel> DocumentFiscalPrintBeginParamsViewModel { get; }

    public JsonTypeInfo<DocumentFiscalPrintCompleteParamsViewModel> DocumentFiscalPrintCompleteParamsViewModel { get; }

    public JsonTypeInfo<DocumentFiscalPrintDataViewModel> DocumentFiscalPrintDataViewModel { get; }

    public JsonTypeInfo<DocumentPaymentModeDataViewModel> DocumentPaymentModeDataViewModel { get; }

    public JsonTypeInfo<DocumentPaymentScheduleDataViewModel> DocumentPaymentScheduleDataViewModel { get; }

    public JsonTypeInfo<DocumentTransportDataDataViewModel> DocumentTransportDataDataViewModel { get; }

    public JsonTypeInfo<DocumentTypeDataViewModel> DocumentTypeDataViewModel { get; }

    public JsonTypeInfo<DocumentVatDataViewModel> DocumentVatDataViewModel { get; }

    public JsonTypeInfo<EntityConfigurationRawValueViewModel> EntityConfigurationRawValueViewModel { get; }

    public JsonTypeInfo<EntityMappingDataViewModel> EntityMappingDataViewModel { get; }

    public JsonTypeInfo<PaymentModeDataViewModel> PaymentModeDataViewModel { get; }

    public JsonTypeInfo<RegistryAddressDataViewModel> RegistryAddressDataViewModel { get; }

    public JsonTypeInfo<RegistryContactDataViewModel> RegistryContactDataViewModel { get; }

    public JsonTypeInfo<RegistryDataViewModel> RegistryDataViewModel { get; }

    public JsonTypeInfo<RequestDevicePairParamsViewModel> RequestDevicePairParamsViewModel { get; }

    public JsonTypeInfo<RequestDevicePairResultViewModel> RequestDevicePairResultViewModel { get; }

    public JsonTypeInfo<UnitMeasureDataViewModel> UnitMeasureDataViewModel { get; }

    public JsonTypeInfo<VatCodeDataViewModel> VatCodeDataViewModel { get; }

    public JsonTypeInfo<WorkstationDataViewModel> WorkstationDataViewModel { get; }

    public JsonTypeInfo<Telvevan.Common.Enums.AmountType> AmountType { get; }

    public JsonTypeInfo<Telvevan.Common.Enums.AmountValueType> AmountValueType { get; }

    public JsonTypeInfo<Telvevan.Common.Enums.SignType> SignType { get; }

    public JsonTypeInfo<Telvevan.Device.Enums.DeviceType> DeviceType { get; }

    public JsonTypeInfo<Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType> EntityConfigurationParameterValueType { get; }

    public JsonTypeInfo<Telvevan.Entity.Mappings.Enums.EntityMappingSubType> EntityMappingSubType { get; }

    public JsonTypeInfo<Telvevan.Entity.Mappings.Enums.EntityMappingType> EntityMappingType { get; }

    public JsonTypeInfo<Telvevan.Entity.Mappings.Enums.EntityMappingValueType> EntityMappingValueType { get; }

    public JsonTypeInfo<Telvevan.MVVM.Enums.AddressType> AddressType { get; }

    public JsonTypeInfo<Telvevan.MVVM.Enums.DocumentAmountType> DocumentAmountType { get; }

    public JsonTypeInfo<Telvevan.MVVM.Enums.DocumentAmountVariationType> DocumentAmountVariationType { get; }

    public JsonTypeInfo<Telvevan.MVVM.Enums.DocumentCycleType> DocumentCycleType { get; }

    public JsonTypeInfo<Telvevan.MVVM.Enums.DocumentDetailAmountVariationType> DocumentDetailAmountVariationType { get; }

    public JsonTypeInfo<Telvevan.MVVM.Enums.LegalStatusType> LegalStatusType { get; }

    public JsonTypeInfo<Telvevan.MVVM.Enums.MacroContactType> MacroContactType { get; }

    public JsonTypeInfo<Telvevan.MVVM.Enums.VatCollectabilityType> VatCollectabilityType { get; }

    public JsonTypeInfo<Telvevan.MVVM.ViewModels.EmptyViewModel> EmptyViewModel { get; }

    public JsonTypeInfo<System.DateOnly> DateOnly { get; }

    public JsonTypeInfo<System.DateTime> DateTime { get; }


    #endregion


    #region IJsonTypeInfoResolver methods


    public override JsonTypeInfo GetTypeInfo(Type type)
    {
        Options.TryGetTypeInfo(type, out JsonTypeInfo? info);
        return info;
    }


    JsonTypeInfo? IJsonTypeInfoResolver.GetTypeInfo(Type type, JsonSerializerOptions options)
    {
        if (type == typeof(bool))
        {
            return Create_Boolean(options);
        }

        if (type == typeof(decimal))
        {
            return Create_Decimal(options);
        }

        if (type == typeof(decimal?))
        {
            return Create_NullableDecimal(options);
        }

        if (type == typeof(AttachmentDataViewModel))
        {
            return Create_AttachmentDataViewModel(options);
        }

        if (type == typeof(AttachmentDataViewModel[]))
        {
            return Create_AttachmentDataViewModelArray(options);
        }

        if (type == typeof(BuildingDataViewModel))
        {
            return Create_BuildingDataViewModel(options);
        }

        if (type == typeof(DeviceConfigurationDataViewModel))
        {
            return Create_DeviceConfigurationDataViewModel(options);
        }

        if (type == typeof(DeviceConfigurationDataViewModel[]))
        {
            return Create_DeviceConfigurationDataViewModelArray(options);
        }

        if (type == typeof(DocumentAdditionalAmountDataViewModel))
        {
            return Create_DocumentAdditionalAmountDataViewModel(options);
        }

        if (type == typeof(DocumentAdditionalAmountDataViewModel[]))
        {
            return Create_DocumentAdditionalAmountDataViewModelArray(options);
        }

        if (type == typeof(DocumentAmountVariationDataViewModel))
        {
            return Create_DocumentAmountVariationDataViewModel(options);
        }

        if (type == typeof(DocumentAmountVariationDataViewModel[]))
        {
            return Create_DocumentAmountVariationDataViewModelArray(options);
        }

        if (type == typeof(DocumentDataViewModel))
        {
            return Create_DocumentDataViewModel(options);
        }

        if (type == typeof(DocumentDetailAmountVariationDataViewModel))
        {
            return Create_DocumentDetailAmountVariationDataViewModel(options);
        }

        if (type == typeof(DocumentDetailAmountVariationDataViewModel[]))
        {
            return Create_DocumentDetailAmountVariationDataViewModelArray(options);
        }

        if (type == typeof(DocumentDetailDataViewModel))
        {
            return Create_DocumentDetailDataViewModel(options);
        }

        if (type == typeof(DocumentDetailDataViewModel[]))
        {
            return Create_DocumentDetailDataViewModelArray(options);
        }

        if (type == typeof(DocumentFiscalPrintBeginParamsViewModel))
        {
            return Create_DocumentFiscalPrintBeginParamsViewModel(options);
        }

        if (type == typeof(DocumentFiscalPrintCompleteParamsViewModel))
        {
            return Create_DocumentFiscalPrintCompleteParamsViewModel(options);
        }

        if (type == typeof(DocumentFiscalPrintDataViewModel))
        {
            return Create_DocumentFiscalPrintDataViewModel(options);
        }

        if (type == typeof(DocumentFiscalPrintDataViewModel[]))
        {
            return Create_DocumentFiscalPrintDataViewModelArray(options);
        }

        if (type == typeof(DocumentPaymentModeDataViewModel))
        {
            return Create_DocumentPaymentModeDataViewModel(options);
        }

        if (type == typeof(DocumentPaymentModeDataViewModel[]))
        {
            return Create_DocumentPaymentModeDataViewModelArray(options);
        }

        if (type == typeof(DocumentPaymentScheduleDataViewModel))
        {
            return Create_DocumentPaymentScheduleDataViewModel(options);
        }

        if (type == typeof(DocumentPaymentScheduleDataViewModel[]))
        {
            return Create_DocumentPaymentScheduleDataViewModelArray(options);
        }

        if (type == typeof(DocumentTransportDataDataViewModel))
        {
            return Create_DocumentTransportDataDataViewModel(options);
        }

        if (type == typeof(DocumentTypeDataViewModel))
        {
            return Create_DocumentTypeDataViewModel(options);
        }

        if (type == typeof(DocumentVatDataViewModel))
        {
            return Create_DocumentVatDataViewModel(options);
        }

        if (type == typeof(DocumentVatDataViewModel[]))
        {
            return Create_DocumentVatDataViewModelArray(options);
        }

        if (type == typeof(EntityConfigurationRawValueViewModel))
        {
            return Create_EntityConfigurationRawValueViewModel(options);
        }

        if (type == typeof(EntityConfigurationRawValueViewModel[]))
        {
            return Create_EntityConfigurationRawValueViewModelArray(options);
        }

        if (type == typeof(EntityMappingDataViewModel))
        {
            return Create_EntityMappingDataViewModel(options);
        }

        if (type == typeof(EntityMappingDataViewModel[]))
        {
            return Create_EntityMappingDataViewModelArray(options);
        }

        if (type == typeof(PaymentModeDataViewModel))
        {
            return Create_PaymentModeDataViewModel(options);
        }

        if (type == typeof(RegistryAddressDataViewModel))
        {
            return Create_RegistryAddressDataViewModel(options);
        }

        if (type == typeof(RegistryAddressDataViewModel[]))
        {
            return Create_RegistryAddressDataViewModelArray(options);
        }

        if (type == typeof(RegistryContactDataViewModel))
        {
            return Create_RegistryContactDataViewModel(options);
        }

        if (type == typeof(RegistryContactDataViewModel[]))
        {
            return Create_RegistryContactDataViewModelArray(options);
        }

        if (type == typeof(RegistryDataViewModel))
        {
            return Create_RegistryDataViewModel(options);
        }

        if (type == typeof(RequestDevicePairParamsViewModel))
        {
            return Create_RequestDevicePairParamsViewModel(options);
        }

        if (type == typeof(RequestDevicePairResultViewModel))
        {
            return Create_RequestDevicePairResultViewModel(options);
        }

        if (type == typeof(UnitMeasureDataViewModel))
        {
            return Create_UnitMeasureDataViewModel(options);
        }

        if (type == typeof(VatCodeDataViewModel))
        {
            return Create_VatCodeDataViewModel(options);
        }

        if (type == typeof(WorkstationDataViewModel))
        {
            return Create_WorkstationDataViewModel(options);
        }

        if (type == typeof(Telvevan.Common.Enums.AmountType))
        {
            return Create_AmountType(options);
        }

        if (type == typeof(Telvevan.Common.Enums.AmountValueType))
        {
            return Create_AmountValueType(options);
        }

        if (type == typeof(Telvevan.Common.Enums.SignType))
        {
            return Create_SignType(options);
        }

        if (type == typeof(Telvevan.Device.Enums.DeviceType))
        {
            return Create_DeviceType(options);
        }

        if (type == typeof(Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType))
        {
            return Create_EntityConfigurationParameterValueType(options);
        }

        if (type == typeof(Telvevan.Entity.Mappings.Enums.EntityMappingSubType))
        {
            return Create_EntityMappingSubType(options);
        }

        if (type == typeof(Telvevan.Entity.Mappings.Enums.EntityMappingSubType?))
        {
            return Create_NullableEntityMappingSubType(options);
        }

        if (type == typeof(Telvevan.Entity.Mappings.Enums.EntityMappingType))
        {
            return Create_EntityMappingType(options);
        }

        if (type == typeof(Telvevan.Entity.Mappings.Enums.EntityMappingValueType))
        {
            return Create_EntityMappingValueType(options);
        }

        if (type == typeof(Telvevan.MVVM.Enums.AddressType))
        {
            return Create_AddressType(options);
        }

        if (type == typeof(Telvevan.MVVM.Enums.DocumentAmountType))
        {
            return Create_DocumentAmountType(options);
        }

        if (type == typeof(Telvevan.MVVM.Enums.DocumentAmountVariationType))
        {
            return Create_DocumentAmountVariationType(options);
        }

        if (type == typeof(Telvevan.MVVM.Enums.DocumentCycleType))
        {
            return Create_DocumentCycleType(options);
        }

        if (type == typeof(Telvevan.MVVM.Enums.DocumentDetailAmountVariationType))
        {
            return Create_DocumentDetailAmountVariationType(options);
        }

        if (type == typeof(Telvevan.MVVM.Enums.LegalStatusType))
        {
            return Create_LegalStatusType(options);
        }

        if (type == typeof(Telvevan.MVVM.Enums.MacroContactType))
        {
            return Create_MacroContactType(options);
        }

        if (type == typeof(Telvevan.MVVM.Enums.VatCollectabilityType))
        {
            return Create_VatCollectabilityType(options);
        }

        if (type == typeof(Telvevan.MVVM.ViewModels.EmptyViewModel))
        {
            return Create_EmptyViewModel(options);
        }

        if (type == typeof(System.DateOnly))
        {
            return Create_DateOnly(options);
        }

        if (type == typeof(System.DateOnly?))
        {
            return Create_NullableDateOnly(options);
        }

        if (type == typeof(System.DateTime))
        {
            return Create_DateTime(options);
        }

        if (type == typeof(System.DateTime?))
        {
            return Create_NullableDateTime(options);
        }

        if (type == typeof(int))
        {
            return Create_Int32(options);
        }

        if (type == typeof(int?))
        {
            return Create_NullableInt32(options);
        }

        if (type == typeof(int[]))
        {
            return Create_Int32Array(options);
        }

        if (type == typeof(long))
        {
            return Create_Int64(options);
        }

        if (type == typeof(long?))
        {
            return Create_NullableInt64(options);
        }

        if (type == typeof(string))
        {
            return Create_String(options);
        }

        return null;
    }


    #endregion
}
