/*
 * Describes three view-model shapes to System.Text.Json: a payment schedule entry with an amount,
 * a deadline and a note; arrays of such entries; and a transport-data object. Each public accessor
 * asks Options for its type info once and caches it, and the Create_ methods build that info when
 * the options resolve the type through this context. Writing can go through the direct serialize
 * handlers, which write tokens to a Utf8JsonWriter without walking the property metadata. The
 * array handler writes each element by calling the single-entry handler, so both always emit the
 * same object layout.
 */
#pragma warning disable
namespace ZalsaTro.Shared.ViewModels
{
    using global::Telvevan.MVVM.ViewModels;
    using System;
    using System.Buffers;
    using System.Runtime.InteropServices;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    [JsonSerializable(typeof(global::Telvevan.MVVM.ViewModels.EmptyViewModel))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairResultViewModel))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DeviceConfigurationDataViewModel[]))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DocumentDataViewModel))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel))]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.2326")]
    public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the property list the library uses for metadata-driven reading and writing of a
        /// schedule entry; the array index fixes property order, so Amount, Deadline and Note stay
        /// in that sequence.
        /// </summary>
        private static JsonPropertyInfo[] DocumentPaymentScheduleDataViewModelPropInit(JsonSerializerOptions options)
        {
            // The size must match the three assignments below; a larger array would leave null
            // slots, a smaller one would throw on the last assignment.
            var properties = new JsonPropertyInfo[3];
            // Getter and Setter cast the untyped object back to the view model, so these delegates
            // must only ever receive instances of the declaring type.
            var info0 = new JsonPropertyInfoValues<decimal>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel)obj).Amount,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel)obj).Amount = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Amount",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel).GetProperty("Amount", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(decimal), global::System.Array.Empty<global::System.Type>(), null),
            };
            // Converter stays null, so the decimal converter from the options is used when the
            // property is bound to these options.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<decimal>(options, info0);
            // The factory below resolves the property by name and exact type through reflection
            // only when attribute data is requested, not on each read or write.
            var info1 = new JsonPropertyInfoValues<global::System.DateOnly>
            {
                // No JSON name override is given, so the CLR name Deadline is the default unless a
                // naming policy in the options changes it.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel)obj).Deadline,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel)obj).Deadline = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Deadline",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel).GetProperty("Deadline", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.DateOnly), global::System.Array.Empty<global::System.Type>(), null),
            };
            // DateOnly has no native JSON token, so its converter from the options writes it as a
            // string.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.DateOnly>(options, info1);
            // The Note setter uses value! only to silence the nullable warning; a JSON null still
            // reaches the property unchanged.
            var info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel)obj).Note,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel)obj).Note = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Note",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel).GetProperty("Note", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            // After this, every slot in the array is filled and it is ready to return.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            // A new array is allocated per call, so each options instance gets its own property
            // metadata.
            return properties;
        }
        /// <summary>
        /// Writes one schedule entry directly; a null reference becomes the JSON literal null
        /// instead of an object.
        /// </summary>
        private void DocumentPaymentScheduleDataViewModelSerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel? value)
        {
            // Returning early keeps a null entry from producing an empty object with a dangling
            // end token.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            // Properties are written in the same order as the metadata above: Amount, Deadline,
            // then Note.
            writer.WriteStartObject();
            // The decimal is written as a JSON number with no quoting, since no number handling is
            // set.
            writer.WriteNumber(PropName_Amount, value.Amount);
            // The name is written first because the value goes through a separate serializer call
            // that writes only the value token.
            writer.WritePropertyName(PropName_Deadline);
            // Passing the DateOnly type info sends the value through that type's converter,
            // keeping the format consistent with metadata-driven serialization.
            JsonSerializer.Serialize(writer, value.Deadline, DateOnly);
            writer.WriteString(PropName_Note, value.Note);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first access asks the options for the array type info and caches it in the backing
        /// field; later accesses reuse the cached instance.
        /// </summary>
        public JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel[]> DocumentPaymentScheduleDataViewModelArray => _DocumentPaymentScheduleDataViewModelArray ??= (JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel[]>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel[]));
        private JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel[]> Create_DocumentPaymentScheduleDataViewModelArray(JsonSerializerOptions options)
        {
            // When the helper returns false, default array metadata is built here; when it returns
            // true, that returned info is used instead.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel[]>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel[]> jsonTypeInfo))
            {
                // ObjectCreator is null because an array is not built from a parameterless
                // constructor; the array info created below handles building it from the read
                // elements.
                var info = new JsonCollectionInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel[]>
                {
                    ObjectCreator = null,
                    SerializeHandler = DocumentPaymentScheduleDataViewModelArraySerializeHandler
                };
                // Element metadata for a schedule entry comes from the same options, so entries
                // inside the array follow the single-entry rules.
                jsonTypeInfo = JsonMetadataServices.CreateArrayInfo<global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel>(options, info);
                // A null setting means no type-level override, so any number handling in the
                // options applies.
                jsonTypeInfo.NumberHandling = null;
            }
            // Marking this context as the origin lets the options tie the info back to the
            // resolver that built it, on both branches.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Writes the array by reusing the entry handler; an empty array yields [] and a null array
        /// yields null.
        /// </summary>
        private void DocumentPaymentScheduleDataViewModelArraySerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel[]? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartArray();
            // A null element inside the array is written as null by the entry handler, so the
            // output keeps one slot per input element: two entries and a null give a three-item
            // JSON array.
            for (int i = 0; i < value.Length; i++)
            {
                DocumentPaymentScheduleDataViewModelSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Cached the same way as the array accessor: resolved through Options on first use, then
        /// served from the backing field.
        /// </summary>
        public JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel> DocumentTransportDataDataViewModel => _DocumentTransportDataDataViewModel ??= (JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel));
        private JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel> Create_DocumentTransportDataDataViewModel(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel>
                {
                    // Deserialization builds the object with its parameterless constructor and
                    // then fills properties through their setters.
                    ObjectCreator = static () => new global::ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => DocumentTransportDataDataViewModelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = DocumentTransportDataDataViewModelSerializeHandler
                };
                // The finished info combines the constructor, property list and direct serialize
                // handler given above.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZalsaTro.Shared.ViewModels.DocumentTransportDataDataViewModel>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore
