/*
 * Supplies System.Text.Json metadata and direct JSON writers for the payment mode, registry
 * address and registry contact view models inside the serializer context. Public JsonTypeInfo
 * properties resolve lazily through Options.GetTypeInfo and cache the result. Create_ methods
 * build object or array metadata unless TryGetTypeInfoForRuntimeCustomConverter already yields
 * one. PropInit methods describe every property's getter and setter for the metadata path, while
 * SerializeHandler methods write JSON straight to a Utf8JsonWriter. The address array handler
 * calls the single-address handler per element, and the payment mode handler passes its Mappings
 * array to EntityMappingDataViewModelArraySerializeHandler.
 */
#nullable enable annotations
#pragma warning disable 162 // Unreachable code
#pragma warning disable 219 // Variable assigned but never used
#pragma warning disable 8651 // Default value is ignored by a system generated serialization constructor
namespace ZalsaTro.Shared.ViewModels
{
    using global::System;
    using global::System.Buffers;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Linq;
    using global::System.Reflection;
    using global::System.Runtime.CompilerServices;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the four property descriptors for PaymentModeDataViewModel, whose order
        /// (PaymentModeId, Code, Description, Mappings) matches the write order in
        /// PaymentModeDataViewModelSerializeHandler. A property added, removed or renamed here must
        /// be changed in the handler as well, or the metadata path and the direct-write path will
        /// produce different JSON.
        /// </summary>
        private static JsonPropertyInfo[] PaymentModeDataViewModelPropInit(JsonSerializerOptions options)
        {
            // The array size must equal the number of descriptors filled below, because an
            // unfilled slot stays null.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

            // PaymentModeId is an int, so it needs no nullability flags. With NumberHandling null,
            // it follows the options' number handling.
            JsonPropertyInfoValues<int> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel)obj).PaymentModeId,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel)obj).PaymentModeId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PaymentModeId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel).GetProperty("PaymentModeId", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // CreatePropertyInfo binds the descriptor to the options passed in, so the result
            // belongs to that options instance only.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            // The getter and setter use the null-forgiving operator only to satisfy annotations;
            // at run time they pass a null through unchanged.
            JsonPropertyInfoValues<string> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel)obj).Code!,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel)obj).Code = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Code",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel).GetProperty("Code", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            // Marking Code as non-nullable for get and set makes the serializer reject a null Code
            // when the options respect nullable annotations. Otherwise the flags have no effect.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            JsonPropertyInfoValues<string> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel)obj).Description!,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel)obj).Description = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel).GetProperty("Description", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            // Mappings holds an array of EntityMappingDataViewModel. Its element metadata is
            // resolved from the same options when the property is used.
            JsonPropertyInfoValues<global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel)obj).Mappings!,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel)obj).Mappings = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Mappings",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel).GetProperty("Mappings", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, binder: null, returnType: typeof(global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Mappings gets the same non-nullable get and set flags as Code and Description. A
            // null array is refused only when nullable annotations are enforced.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]>(options, info3);
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            // The caller receives the array as the complete property list, in the order filled
            // above.
            return properties;
        }

        /// <summary>
        /// Writes one PaymentModeDataViewModel without consulting property metadata. A null
        /// instance becomes a JSON null instead of an object. For example, Id 3, Code "CC",
        /// Description "Card" and an empty Mappings array give
        /// {"PaymentModeId":3,"Code":"CC","Description":"Card","Mappings":[]}, with names taken
        /// from the PropName_ fields.
        /// </summary>
        private void PaymentModeDataViewModelSerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel? value)
        {
            // This null check lets array handlers pass null elements straight through and get null
            // in the output.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // WriteNumber emits the int directly. Per-property number handling such as quoting is
            // not applied here.
            writer.WriteNumber(PropName_PaymentModeId, value.PaymentModeId);
            // If Code is null at run time, WriteString writes a JSON null for it, even though the
            // property is annotated as non-nullable.
            writer.WriteString(PropName_Code, value.Code);
            writer.WriteString(PropName_Description, value.Description);
            // The property name is written first so that the array handler can write the value
            // without knowing its key.
            writer.WritePropertyName(PropName_Mappings);
            EntityMappingDataViewModelArraySerializeHandler(writer, value.Mappings);
            writer.WriteEndObject();
        }

        /// <inheritdoc/>
        public JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel> RegistryAddressDataViewModel
        {
            // The first access asks the options for the type info and stores it in
            // _RegistryAddressDataViewModel. Later accesses return the cached field without
            // resolving again.
            get => _RegistryAddressDataViewModel ??= (JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel));
        }

        /// <summary>
        /// Produces metadata for RegistryAddressDataViewModel from the given options. The library
        /// calls it when that type is first requested.
        /// </summary>
        private JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel> Create_RegistryAddressDataViewModel(JsonSerializerOptions options)
        {
            // When TryGetTypeInfoForRuntimeCustomConverter succeeds, its type info is used as is
            // and the object metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel> jsonTypeInfo))
            {
                // ObjectCreator uses the parameterless constructor for deserialization.
                // PropertyMetadataInitializer captures options and defers building the property
                // list until the library asks for it.
                JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel(),
                    ObjectWithParameterizedConstructorCreator  = null,
                    PropertyMetadataInitializer = _ => RegistryAddressDataViewModelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = RegistryAddressDataViewModelSerializeHandler
                };

                // CreateObjectInfo combines the creator, the deferred property list and the direct
                // serialize handler into one JsonTypeInfo.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel>(options, objectInfo);
                // A null NumberHandling means no type-level override, so the options' setting
                // applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // OriginatingResolver is set on both branches, so the custom-converter result is also
            // marked as coming from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds the six property descriptors for RegistryAddressDataViewModel in the same order
        /// that RegistryAddressDataViewModelSerializeHandler writes them: Type, Address,
        /// PostalCode, CityName, ProvinceISOCode, NationISOCode.
        /// </summary>
        private static JsonPropertyInfo[] RegistryAddressDataViewModelPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[6];

            // Type is an AddressType value. Its converter comes from the options, so its JSON form
            // follows whatever converter they register.
            JsonPropertyInfoValues<global::Telvevan.MVVM.Enums.AddressType> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).Type,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).Type = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Type",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel).GetProperty("Type", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, binder: null, returnType: typeof(global::Telvevan.MVVM.Enums.AddressType), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // No nullability flags are set for any property in this list, so null strings are
            // accepted in both directions.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<global::Telvevan.MVVM.Enums.AddressType>(options, info0);

            // AttributeProviderFactory finds the property by its name string through reflection.
            // Renaming Address requires changing that string too.
            JsonPropertyInfoValues<string> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).Address,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).Address = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Address",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel).GetProperty("Address", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Unlike Code and Description on the payment mode, Address keeps the default
            // nullability, so a null Address round-trips as JSON null.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

            JsonPropertyInfoValues<string> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).PostalCode,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).PostalCode = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PostalCode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel).GetProperty("PostalCode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);

            JsonPropertyInfoValues<string> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).CityName,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).CityName = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CityName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel).GetProperty("CityName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo<string>(options, info3);

            JsonPropertyInfoValues<string> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).ProvinceISOCode,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).ProvinceISOCode = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProvinceISOCode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel).GetProperty("ProvinceISOCode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo<string>(options, info4);

            JsonPropertyInfoValues<string> info5 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).NationISOCode,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel)obj).NationISOCode = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "NationISOCode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel).GetProperty("NationISOCode", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5);

            return properties;
        }

        /// <summary>
        /// Writes a RegistryAddressDataViewModel directly. A null instance gives JSON null;
        /// otherwise it writes an object with six properties in a fixed order.
        /// </summary>
        private void RegistryAddressDataViewModelSerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Type cannot be written with a plain writer call, because its JSON form depends on
            // the converter behind the AddressType type info.
            writer.WritePropertyName(PropName_Type);
            // JsonSerializer.Serialize with the AddressType metadata applies that metadata's
            // converter. For example, a string-enum converter would write the member name instead
            // of the number.
            JsonSerializer.Serialize(writer, value.Type, AddressType);
            // WriteString writes a JSON null for any of these strings that is null. For example, a
            // null PostalCode yields "PostalCode":null instead of omitting the key.
            writer.WriteString(PropName_Address, value.Address);
            writer.WriteString(PropName_PostalCode, value.PostalCode);
            writer.WriteString(PropName_CityName, value.CityName);
            writer.WriteString(PropName_ProvinceISOCode, value.ProvinceISOCode);
            writer.WriteString(PropName_NationISOCode, value.NationISOCode);
            writer.WriteEndObject();
        }

        /// <inheritdoc/>
        public JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel[]> RegistryAddressDataViewModelArray
        {
            // This cache works like the single-address property: it resolves once through
            // Options.GetTypeInfo and reuses _RegistryAddressDataViewModelArray afterwards.
            get => _RegistryAddressDataViewModelArray ??= (JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel[]>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel[]));
        }

        /// <summary>
        /// Produces array metadata for RegistryAddressDataViewModel[], falling back to
        /// CreateArrayInfo only when no runtime custom converter type info is returned.
        /// </summary>
        private JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel[]> Create_RegistryAddressDataViewModelArray(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel[]>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel[]> jsonTypeInfo))
            {
                // The only values given are a null ObjectCreator and the direct array writer.
                // Element handling comes from the element type's metadata in the options.
                JsonCollectionInfoValues<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel[]> collectionInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = RegistryAddressDataViewModelArraySerializeHandler
                };

                // CreateArrayInfo is given the element type, RegistryAddressDataViewModel, not the
                // array type.
                jsonTypeInfo = JsonMetadataServices.CreateArrayInfo<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel>(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes an address array by delegating each element to
        /// RegistryAddressDataViewModelSerializeHandler. A null array gives JSON null, and an empty
        /// array gives [].
        /// </summary>
        private void RegistryAddressDataViewModelArraySerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel?[]? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // The array's start and end tokens wrap all element output, so every element becomes
            // one array item.
            writer.WriteStartArray();

            // The loop runs in index order and does not skip null elements. For example, an array
            // of two where the second entry is null becomes [{...},null], because the element
            // handler writes null for it.
            for (int i = 0; i < value.Length; i++)
            {
                RegistryAddressDataViewModelSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        /// <inheritdoc/>
        public JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel> RegistryContactDataViewModel
        {
            // This property caches the contact view model metadata the same way the address
            // properties do, resolving through Options.GetTypeInfo on first access only.
            get => _RegistryContactDataViewModel ??= (JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel));
        }

        /// <summary>
        /// Builds RegistryContactDataViewModel metadata in the same two-branch way as the address
        /// version, with the runtime converter lookup taking precedence.
        /// </summary>
        private JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel> Create_RegistryContactDataViewModel(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel> jsonTypeInfo))
            {
                // The contact type is created with its parameterless constructor. Its property
                // list is built lazily by RegistryContactDataViewModelPropInit using the captured
                // options.
                JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel(),
                    ObjectWithParameterizedConstructorCreator  = null,
                    PropertyMetadataInitializer = _ => RegistryContactDataViewModelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = RegistryContactDataViewModelSerializeHandler
                };

                // As with addresses, the direct serialize handler is attached so that instances
                // can be written without walking the property list.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // The context is recorded as the resolver whether the metadata was built here or came
            // from the custom converter lookup.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore 162 // Unreachable code
#pragma warning restore 219 // Variable assigned but never used
#pragma warning restore 8651 // Default value is ignored by a system generated serialization constructor
