/*
 * Supplies System.Text.Json metadata and write routines for DocumentTypeDataViewModel,
 * DocumentVatDataViewModel with its array form, and EntityConfigurationRawValueViewModel. Each
 * public type-info property asks Options for a type info on first read and caches it. Each Create_
 * method either takes a runtime converter from the options or builds object or array metadata.
 * That metadata draws its property list from a PropInit method and its fast write path from a
 * SerializeHandler. The handlers write a fixed property order using the shared PropName_ names and
 * call one another for nested values, as the VAT array handler calls the single-item handler for
 * each element.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Telvevan.MVVM.ViewModels;

namespace ZalsaTro.Shared.ViewModels
{
    public partial class ZalsaTroSharedViewModelJsonSerializerContext
        : JsonSerializerContext
    {
        /// <summary>
        /// Builds the four descriptors used to read and write DocumentTypeDataViewModel by
        /// metadata, in slot order DocumentTypeId, Code, Description, Mappings. Each descriptor has
        /// a static getter and setter that cast the boxed object to the view model, so passing any
        /// other object type fails with a cast exception.
        /// </summary>
        private static JsonPropertyInfo[] DocumentTypeDataViewModelPropInit(JsonSerializerOptions options)
        {
            // Size 4 matches the four slots filled below, indexes 0 to 3.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

            // DocumentTypeId is an int, so it gets no nullability flags. With NumberHandling left
            // at default, the number handling configured in the options applies to it.
            var info0 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel)obj).DocumentTypeId,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel)obj).DocumentTypeId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DocumentTypeId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel).GetProperty("DocumentTypeId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            // CreatePropertyInfo binds these values to the given options. Because JsonPropertyName
            // is null, the JSON name is PropertyName passed through any naming policy in the
            // options. AttributeProviderFactory runs its reflection lookup only when attributes
            // are requested.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // The null-forgiving marks in the Code getter and setter only silence compiler
            // warnings and change nothing at run time.
            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel)obj).Code!,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel)obj).Code = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Code",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel).GetProperty("Code", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Marking Code non-nullable means that, when the options respect nullable annotations,
            // writing a null Code or reading a JSON null into it fails with a JsonException.
            properties[1].IsGetNullable = false;
            // Getting and setting are checked separately, so both flags are set; clearing only one
            // would let null through in that direction.
            properties[1].IsSetNullable = false;

            // Description follows the same pattern as Code, including the non-nullable marking
            // applied after creation.
            var info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel)obj).Description!,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel)obj).Description = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            // Mappings is an array of EntityMappingDataViewModel; with Converter null, it is
            // handled by whatever type info the options resolve for that array type.
            var info3 = new JsonPropertyInfoValues<global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel)obj).Mappings!,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel)obj).Mappings = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Mappings",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel).GetProperty("Mappings", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // The non-null marking covers the array reference itself; elements inside the array
            // are not checked by these flags.
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Fast write path for DocumentTypeDataViewModel. A null instance becomes a bare JSON null;
        /// otherwise it writes an object with the four properties in fixed order, for example
        /// {"DocumentTypeId":7,"Code":"INV","Description":"Invoice","Mappings":[]}. The names come
        /// from the PropName_ fields, which are fixed ahead of time rather than derived from the
        /// options at this point.
        /// </summary>
        private void DocumentTypeDataViewModelSerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentTypeDataViewModel? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteNumber(PropName_DocumentTypeId, value.DocumentTypeId);
            // If Code is null, WriteString emits a JSON null for it; the same holds for
            // Description on the next line.
            writer.WriteString(PropName_Code, value.Code);
            writer.WriteString(PropName_Description, value.Description);
            // The name is written first, and the array handler then writes only the value into the
            // same writer.
            writer.WritePropertyName(PropName_Mappings);
            EntityMappingDataViewModelArraySerializeHandler(writer, value.Mappings);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Caches the type info in _DocumentVatDataViewModel. The first read calls
        /// Options.GetTypeInfo and casts the result to the exact generic type, and later reads
        /// return the stored instance.
        /// </summary>
        public JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel> DocumentVatDataViewModel => _DocumentVatDataViewModel ??= (JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel));

        /// <summary>
        /// Builds the type info for DocumentVatDataViewModel. A converter registered for this type
        /// in the options takes precedence; otherwise object metadata is assembled from a
        /// parameterless constructor, lazily created property descriptors and the fast write
        /// handler.
        /// </summary>
        private JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel> Create_DocumentVatDataViewModel(JsonSerializerOptions options)
        {
            // When this returns true, jsonTypeInfo already wraps the custom converter and all the
            // object metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel>
                {
                    // With no parameterized-constructor creator, reading creates the instance
                    // through the parameterless constructor and then assigns each property through
                    // its setter.
                    ObjectCreator = static () => new global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => DocumentVatDataViewModelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = DocumentVatDataViewModelSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel>(options, objectInfo);
                // Null leaves the type without number handling of its own, so the setting in the
                // options applies.
                jsonTypeInfo.NumberHandling = null;
            }
            // Set in both branches, so the returned info records this context as its origin
            // whether it wraps a custom converter or the metadata built here.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes the six DocumentVatDataViewModel properties in order: VatCode,
        /// TaxableTotalAmount, VatTotalAmount, VatCollectability, Rounding, Note. Only VatCode gets
        /// the non-nullable marking. The decimal and enum slots are value types and cannot hold
        /// null. Note is left unmarked, so a JSON null is accepted for it even when nullable
        /// annotations are respected.
        /// </summary>
        private static JsonPropertyInfo[] DocumentVatDataViewModelPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[6];

            // VatCode is a nested view model; it is read and written through the type info the
            // options resolve for VatCodeDataViewModel.
            var info0 = new JsonPropertyInfoValues<global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).VatCode!,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).VatCode = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "VatCode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel).GetProperty("VatCode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // With nullable annotations respected, a null VatCode on write, or a JSON null for it
            // on read, fails instead of being stored.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // Decimal amounts keep their scale in the output, so 12.50m is written as 12.50, not
            // 12.5; the same holds for VatTotalAmount and Rounding.
            var info1 = new JsonPropertyInfoValues<decimal>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).TaxableTotalAmount,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).TaxableTotalAmount = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TaxableTotalAmount",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel).GetProperty("TaxableTotalAmount", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(decimal), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new JsonPropertyInfoValues<decimal>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).VatTotalAmount,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).VatTotalAmount = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "VatTotalAmount",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel).GetProperty("VatTotalAmount", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(decimal), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // VatCollectability is an enum from Telvevan.MVVM. Its JSON form, number or name,
            // depends on the converters in the options, which is why the fast path does not write
            // it directly.
            var info3 = new JsonPropertyInfoValues<global::Telvevan.MVVM.Enums.VatCollectabilityType>
            {
                // The null-forgiving marks on this value-type enum have no effect at run time, and
                // no nullability flags follow its creation.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).VatCollectability!,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).VatCollectability = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "VatCollectability",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel).GetProperty("VatCollectability", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::Telvevan.MVVM.Enums.VatCollectabilityType), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new JsonPropertyInfoValues<decimal>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).Rounding,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).Rounding = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Rounding",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel).GetProperty("Rounding", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(decimal), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).Note!,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel)obj).Note = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Note",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel).GetProperty("Note", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            return properties;
        }

        /// <summary>
        /// Fast write path for one DocumentVatDataViewModel. Null becomes JSON null; otherwise it
        /// writes an object with the six properties in descriptor order. With 100.00m taxable and
        /// 22.00m VAT, the amounts appear as "TaxableTotalAmount":100.00,"VatTotalAmount":22.00.
        /// Nested values are not written inline but handed to their own routines.
        /// </summary>
        private void DocumentVatDataViewModelSerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // The name is written here, and VatCodeDataViewModelSerializeHandler then writes the
            // value into the same writer, so it must emit exactly one JSON value.
            writer.WritePropertyName(PropName_VatCode);
            VatCodeDataViewModelSerializeHandler(writer, value.VatCode);
            writer.WriteNumber(PropName_TaxableTotalAmount, value.TaxableTotalAmount);
            writer.WriteNumber(PropName_VatTotalAmount, value.VatTotalAmount);
            writer.WritePropertyName(PropName_VatCollectability);
            // Serialize on an open writer appends one value after the pending property name.
            // Passing the VatCollectabilityType type info keeps resolution within this context's
            // metadata.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.VatCollectability, VatCollectabilityType);
            writer.WriteNumber(PropName_Rounding, value.Rounding);
            // A null Note is written as JSON null.
            writer.WriteString(PropName_Note, value.Note);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Caches the type info for DocumentVatDataViewModel arrays in
        /// _DocumentVatDataViewModelArray on first read, in the same way as the single-item
        /// property.
        /// </summary>
        public JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel[]> DocumentVatDataViewModelArray => _DocumentVatDataViewModelArray ??= (JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel[]>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel[]));

        /// <summary>
        /// Builds the type info for DocumentVatDataViewModel arrays, deferring to a runtime
        /// converter for the array type when the options have one.
        /// </summary>
        private JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel[]> Create_DocumentVatDataViewModelArray(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel[]>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel[]> jsonTypeInfo))
            {
                var collectionInfo = new JsonCollectionInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel[]>
                {
                    // No creator is passed; CreateArrayInfo handles building the array when
                    // reading.
                    ObjectCreator = null,
                    SerializeHandler = DocumentVatDataViewModelArraySerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateArrayInfo<global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel>(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Writes each element through the single-item handler in index order. A null element
        /// therefore appears as null inside the array, an empty array becomes [], and a null array
        /// becomes a bare JSON null. For two items the output is [{...},{...}].
        /// </summary>
        private void DocumentVatDataViewModelArraySerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentVatDataViewModel[]? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartArray();
            for (int i = 0; i < value.Length; i++)
            {
                DocumentVatDataViewModelSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }
        /// <summary>
        /// Caches the type info for EntityConfigurationRawValueViewModel in
        /// _EntityConfigurationRawValueViewModel on first read, fetched from Options.GetTypeInfo
        /// and cast to the exact generic type.
        /// </summary>
        public JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel> EntityConfigurationRawValueViewModel => _EntityConfigurationRawValueViewModel ??= (JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel));

        /// <summary>
        /// Builds the type info for EntityConfigurationRawValueViewModel the same way as for the
        /// VAT view model. A converter from the options comes first; otherwise object metadata is
        /// built from a parameterless constructor, EntityConfigurationRawValueViewModelPropInit and
        /// EntityConfigurationRawValueViewModelSerializeHandler.
        /// </summary>
        private JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel> Create_EntityConfigurationRawValueViewModel(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel>
                {
                    // The PropertyMetadataInitializer lambda captures the options given to this
                    // method, so the descriptors are created against the same options that own
                    // this type info.
                    ObjectCreator = static () => new global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => EntityConfigurationRawValueViewModelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = EntityConfigurationRawValueViewModelSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZalsaTro.Shared.ViewModels.EntityConfigurationRawValueViewModel>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            // As in the other creators, the origin is recorded whichever branch produced
            // jsonTypeInfo.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
