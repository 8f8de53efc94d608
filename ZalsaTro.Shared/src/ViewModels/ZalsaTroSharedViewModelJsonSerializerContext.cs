/*
 * Supplies System.Text.Json with precomputed serialization metadata for the shared view models,
 * the enums they use and the primitive values they contain, so serializing them does not need
 * runtime reflection over their members. Each type has a nullable cache field, a public property
 * that fills that field on first read by calling Options.GetTypeInfo, and a private Create_ method
 * that builds the JsonTypeInfo. A Create_ method uses a converter registered in the options at
 * runtime when one exists, and otherwise describes the type itself. Object types get a property
 * initializer that lists their members with getters and setters, plus a serialize handler that
 * writes JSON directly to a Utf8JsonWriter; array handlers call the element handler once per item.
 * Every JsonTypeInfo built here records this context as its originating resolver.
 */
#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used

namespace ZalsaTro.Shared.ViewModels
{
    using Telvevan.Common.Enums;
    using Telvevan.Device.Enums;
    using Telvevan.Entity.Configuration.DTO;
    using Telvevan.Entity.Mappings.Enums;
    using Telvevan.MVVM.Enums;
    using Telvevan.MVVM.ViewModels;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Telvevan.MVVM.ViewModels.EmptyViewModel))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairResultViewModel))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZalsaTro.Shared.ViewModels.DeviceConfigurationDataViewModel[]))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZalsaTro.Shared.ViewModels.DocumentDataViewModel))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel))]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.2326")]
    public partial class ZalsaTroSharedViewModelJsonSerializerContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// There is one cache field per described type, and each starts null. The set is wider than
        /// the attribute list above: bool, AttachmentDataViewModel and BuildingDataViewModel, for
        /// example, have fields but no attribute of their own, because they are reached as members
        /// or elements of the listed types.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool>? _Boolean;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal>? _Decimal;
        /// <summary>
        /// A nullable value type has a cache separate from its underlying type, because decimal?
        /// and decimal resolve to distinct JsonTypeInfo instances with different converters.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal?>? _NullableDecimal;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel>? _AttachmentDataViewModel;
        /// <summary>
        /// Array metadata is cached apart from element metadata, even though the array's serialize
        /// handler delegates each item to the element's handler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel[]>? _AttachmentDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel>? _BuildingDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DeviceConfigurationDataViewModel>? _DeviceConfigurationDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DeviceConfigurationDataViewModel[]>? _DeviceConfigurationDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel>? _DocumentAdditionalAmountDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel[]>? _DocumentAdditionalAmountDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel>? _DocumentAmountVariationDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel[]>? _DocumentAmountVariationDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentDataViewModel>? _DocumentDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel>? _DocumentDetailAmountVariationDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel[]>? _DocumentDetailAmountVariationDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentDetailDataViewModel>? _DocumentDetailDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentDetailDataViewModel[]>? _DocumentDetailDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel>? _DocumentFiscalPrintBeginParamsViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel>? _DocumentFiscalPrintCompleteParamsViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel>? _DocumentFiscalPrintDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel[]>? _DocumentFiscalPrintDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel>? _DocumentPaymentModeDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel[]>? _DocumentPaymentModeDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel>? _DocumentPaymentScheduleDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel[]>? _DocumentPaymentScheduleDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel>? _DocumentTransportDataDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel>? _DocumentTypeDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel>? _DocumentVatDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel[]>? _DocumentVatDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel>? _EntityConfigurationRawValueViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel[]>? _EntityConfigurationRawValueViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel>? _EntityMappingDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]>? _EntityMappingDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel>? _PaymentModeDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel>? _RegistryAddressDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel[]>? _RegistryAddressDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel>? _RegistryContactDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel[]>? _RegistryContactDataViewModelArray;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel>? _RegistryDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel>? _RequestDevicePairParamsViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RequestDevicePairResultViewModel>? _RequestDevicePairResultViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.UnitMeasureDataViewModel>? _UnitMeasureDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel>? _VatCodeDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel>? _WorkstationDataViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.AmountType>? _AmountType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.AmountValueType>? _AmountValueType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.SignType>? _SignType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Device.Enums.DeviceType>? _DeviceType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType>? _EntityConfigurationParameterValueType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType>? _EntityMappingSubType;
        /// <summary>
        /// This is the nullable form of the mapping subtype enum, kept apart from
        /// _EntityMappingSubType for the same reason as _NullableDecimal.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType?>? _NullableEntityMappingSubType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingType>? _EntityMappingType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingValueType>? _EntityMappingValueType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.MVVM.Enums.AddressType>? _AddressType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.MVVM.Enums.DocumentAmountType>? _DocumentAmountType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.MVVM.Enums.DocumentAmountVariationType>? _DocumentAmountVariationType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.MVVM.Enums.DocumentCycleType>? _DocumentCycleType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.MVVM.Enums.DocumentDetailAmountVariationType>? _DocumentDetailAmountVariationType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.MVVM.Enums.LegalStatusType>? _LegalStatusType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.MVVM.Enums.MacroContactType>? _MacroContactType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.MVVM.Enums.VatCollectabilityType>? _VatCollectabilityType;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.MVVM.ViewModels.EmptyViewModel>? _EmptyViewModel;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.DateOnly>? _DateOnly;
        /// <summary>
        /// The nullable date and time types below follow the same split, giving one cache for the
        /// value form and one for the nullable form.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.DateOnly?>? _NullableDateOnly;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.DateTime>? _DateTime;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.DateTime?>? _NullableDateTime;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<int>? _Int32;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<int?>? _NullableInt32;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<int[]>? _Int32Array;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<long>? _Int64;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<long?>? _NullableInt64;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<string>? _String;

        /// <summary>
        /// These flags cover both public and non-public instance members, so the reflection lookups
        /// in the attribute provider factories find a constructor or property whatever its
        /// accessibility. They are read only when one of those factory delegates runs, not on every
        /// serialization.
        /// </summary>
        private const global::System.Reflection.BindingFlags InstanceMemberBindingFlags = global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic;

        /// <summary>
        /// This is the typed accessor for bool metadata. The same lazy cache-then-resolve pattern
        /// repeats for every type below.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> Boolean
        {
            // Options.GetTypeInfo resolves typeof(bool) through the options' resolver and the
            // result is cast to the typed form. The cast result is kept in _Boolean so later reads
            // skip the lookup. If the resolver returned info for a different type, the cast would
            // throw InvalidCastException.
            get => _Boolean ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool>)Options.GetTypeInfo(typeof(bool));
        }

        /// <summary>
        /// Builds bool metadata using only the options passed in. Whatever those options hold
        /// decides which converter ends up in the result.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> Create_Boolean(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter for bool registered in the options at runtime takes precedence. When
            // TryGetTypeInfoForRuntimeCustomConverter succeeds, it has already produced the info
            // and the built-in converter is never consulted.
            if (!TryGetTypeInfoForRuntimeCustomConverter<bool>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<bool> jsonTypeInfo))
            {
                // Otherwise bool is described as a plain value handled by the library's built-in
                // Boolean converter. It has no properties and no serialize handler of its own.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<bool>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.BooleanConverter);
            }
            // This is set on both paths, custom converter or built-in, so the resulting info
            // always points back to this context as the resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal> Decimal
        {
            // This uses the same lazy pattern as Boolean. The first read resolves decimal metadata
            // through Options and caches it in _Decimal.
            get => _Decimal ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal>)Options.GetTypeInfo(typeof(decimal));
        }

        /// <summary>
        /// Makes the same two-way choice as Create_Boolean, falling back to the built-in decimal
        /// converter when the options register no runtime converter for decimal.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal> Create_Decimal(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<decimal>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<decimal>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.DecimalConverter);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal?> NullableDecimal
        {
            // The nullable form resolves typeof(decimal?), not typeof(decimal), so it lands in its
            // own cache field.
            get => _NullableDecimal ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal?>)Options.GetTypeInfo(typeof(decimal?));
        }

        /// <summary>
        /// Builds metadata for decimal? by wrapping whatever converter the options resolve for
        /// plain decimal.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal?> Create_NullableDecimal(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<decimal?>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<decimal?> jsonTypeInfo))
            {
                // GetNullableConverter takes the converter the options give for decimal and wraps
                // it. A JSON null then reads as a null decimal? and writes as null, while any
                // number goes through the decimal converter. A custom decimal converter registered
                // in the options is therefore honoured for decimal? as well.
                global::System.Text.Json.Serialization.JsonConverter jsonConverter = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetNullableConverter<decimal>(options);
                // The nullable type is still a value-shaped type with no properties, so
                // CreateValueInfo is used here with the wrapping converter.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<decimal?>(options, jsonConverter);
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel> AttachmentDataViewModel
        {
            // The first read resolves and caches the AttachmentDataViewModel metadata, which
            // Create_AttachmentDataViewModel assembles below.
            get => _AttachmentDataViewModel ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel));
        }

        /// <summary>
        /// Describes AttachmentDataViewModel as a JSON object: how to construct it, which
        /// properties it has, and a direct write path for serialization.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel> Create_AttachmentDataViewModel(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel> jsonTypeInfo))
            {
                // The object info bundles the construction, property and serialization delegates
                // that CreateObjectInfo turns into one JsonTypeInfo.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel>
                {
                    // Instances come from the parameterless constructor. Deserialization therefore
                    // creates an empty object first and then assigns each property through its
                    // setter; no parameterized constructor is involved.
                    ObjectCreator = static () => new global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => AttachmentDataViewModelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel).GetConstructor(InstanceMemberBindingFlags, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = AttachmentDataViewModelSerializeHandler
                };
                // CreateObjectInfo combines the delegates above with the options into the typed
                // metadata for AttachmentDataViewModel.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel>(options, objectInfo);
                // No number handling is set at the type level, so whatever setting the options
                // carry applies unchanged.
                jsonTypeInfo.NumberHandling = null;
            }
            // The info is stamped with this context on both branches, exactly as the value types
            // above are.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns the property list for AttachmentDataViewModel, built from the same options that
        /// created the object info.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] AttachmentDataViewModelPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The array has a fixed size of two, one slot per serialized property, filled in the
            // order FileName then StorageFilePath. Adding a property means growing this array and
            // filling a new slot.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            // This describes FileName: a public, non-virtual string property with no custom
            // converter, no ignore condition and no JSON name override. The options' defaults and
            // naming policy therefore decide how it is handled.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
            {
                // The getter and setter cast the untyped instance back to AttachmentDataViewModel.
                // The setter's value! suppresses the nullable warning only; it does not stop a
                // null from being assigned.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel)obj).FileName,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel)obj).FileName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FileName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel).GetProperty("FileName", InstanceMemberBindingFlags, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // CreatePropertyInfo binds the FileName description to the options, which pick the
            // string converter because Converter is null.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // This marks FileName's getter as non-nullable. When the options enable
            // RespectNullableAnnotations, the serializer can reject a null FileName on write.
            properties[0].IsGetNullable = false;
            // The setter counterpart of the flag above: under RespectNullableAnnotations, a JSON
            // null for FileName can be rejected on read.
            properties[0].IsSetNullable = false;

            // Mirrors the FileName description for StorageFilePath, with the same flags, no
            // converter and no rename.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel)obj).StorageFilePath,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel)obj).StorageFilePath = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StorageFilePath",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel).GetProperty("StorageFilePath", InstanceMemberBindingFlags, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Goes into the second and last slot, so the property array is complete after this
            // step.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            // StorageFilePath carries the same non-nullable marking as FileName, for both reading
            // and writing.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            // The array is returned in declaration order, and property metadata is listed in that
            // order.
            return properties;
        }

        /// <summary>
        /// Writes one AttachmentDataViewModel straight to the writer. The array handler below calls
        /// it for each element.
        /// </summary>
        private void AttachmentDataViewModelSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel? value)
        {
            // A null instance becomes the JSON literal null and no object is opened, so a null
            // element inside an array also comes out as null.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Both members are written in a fixed order under the pre-encoded PropName_ names,
            // e.g. {"FileName":"a.pdf","StorageFilePath":"files/a.pdf"}. A null string value is
            // written as JSON null rather than skipped.
            writer.WriteStartObject();
            writer.WriteString(PropName_FileName, value.FileName);
            writer.WriteString(PropName_StorageFilePath, value.StorageFilePath);
            // Closes the object, keeping the writer's start and end calls balanced for the caller.
            writer.WriteEndObject();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel[]> AttachmentDataViewModelArray
        {
            // The first read resolves and caches metadata for AttachmentDataViewModel[], which is
            // separate from the element type's cache.
            get => _AttachmentDataViewModelArray ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel[]>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel[]));
        }

        /// <summary>
        /// Describes AttachmentDataViewModel[] as a JSON array whose elements use the
        /// AttachmentDataViewModel metadata.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel[]> Create_AttachmentDataViewModelArray(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel[]> jsonTypeInfo))
            {
                // Only a serialize handler is supplied for the array. On the read path the
                // library's array converter collects the elements and produces the array, so no
                // creator is given.
                global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel[]> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel[]>
                {
                    ObjectCreator = null,
                    SerializeHandler = AttachmentDataViewModelArraySerializeHandler
                };
                // CreateArrayInfo takes the element type as its type argument. Element handling
                // therefore comes from the AttachmentDataViewModel metadata resolved through the
                // same options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo<global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel>(options, objectInfo);
                // As with the element type, the array sets no number handling of its own.
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes an AttachmentDataViewModel array directly by delegating each element to the
        /// element handler.
        /// </summary>
        private void AttachmentDataViewModelArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.AttachmentDataViewModel[]? value)
        {
            // A null array becomes null, while an empty array still produces [].
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            // Elements are written in index order through AttachmentDataViewModelSerializeHandler.
            // Two attachments give [{...},{...}], and a null entry gives null in its position.
            for (int i = 0; i < value.Length; i++)
            {
                AttachmentDataViewModelSerializeHandler(writer, value[i]);
            }
            // Closes the array. The element handler has already closed each object it opened.
            writer.WriteEndArray();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel> BuildingDataViewModel
        {
            // The first read resolves and caches BuildingDataViewModel metadata through Options,
            // following the same pattern.
            get => _BuildingDataViewModel ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel));
        }

        /// <summary>
        /// Follows the same steps as Create_AttachmentDataViewModel: runtime converter first,
        /// otherwise object metadata built from delegates.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel> Create_BuildingDataViewModel(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A runtime converter registered in the options for BuildingDataViewModel wins, and
            // the object description below is then skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel>
                {
                    // BuildingDataViewModel is also built through its parameterless constructor,
                    // and properties are assigned afterwards by their setters during
                    // deserialization.
                    ObjectCreator = static () => new global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => BuildingDataViewModelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel).GetConstructor(InstanceMemberBindingFlags, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = BuildingDataViewModelSerializeHandler
                };
                // Combines the construction, lazy property list and direct write handler into the
                // typed metadata for BuildingDataViewModel.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZalsaTro.Shared.ViewModels.BuildingDataViewModel>(options, objectInfo);
                // Leaves number handling to the options, the same as for the other object types.
                jsonTypeInfo.NumberHandling = null;
            }
            // Records this context as the originating resolver, whichever branch produced the
            // info.
            jsonTypeInfo.OriginatingResolver = this;
            // The returned info is what Options.GetTypeInfo yields for BuildingDataViewModel, and
            // the BuildingDataViewModel property caches it.
            return jsonTypeInfo;
        }
    }
}
