/*
 * Supplies System.Text.Json metadata and direct writers for four shapes: arrays of fiscal print
 * data, single payment mode data, arrays of payment mode data, and single payment schedule data.
 * Each public property caches a JsonTypeInfo that it gets from Options.GetTypeInfo. Each Create_
 * method builds that metadata: it uses a converter registered in the options at runtime when one
 * exists, otherwise it builds array or object metadata, and in both cases it marks this context as
 * the source. The serialize handlers write JSON straight to a Utf8JsonWriter: array handlers loop
 * and delegate each element to a per-element handler, and the payment mode handler calls further
 * handlers for its nested values.
 */
#pragma warning disable CS0612, CS0618 // Disable warnings about obsolete members and deprecated imports

namespace ZalsaTro.Shared.ViewModels;

using global::System.Text.Json;
using global::System.Text.Json.Serialization;
using global::System.Text.Json.Serialization.Metadata;

public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext
{
    /// <summary>
    /// Gets metadata for the <see cref="global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel"/>[] type.
    /// </summary>
    public JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel[]> DocumentFiscalPrintDataViewModelArray
    {
        // The backing field is filled on the first read and returned as is on every later read, so
        // Options is consulted only once per field. The cast assumes the options resolve this
        // exact array type to a JsonTypeInfo of the same generic type; any other type would throw
        // an InvalidCastException here.
        get => _DocumentFiscalPrintDataViewModelArray ?? (_DocumentFiscalPrintDataViewModelArray = (JsonTypeInfo<DocumentFiscalPrintDataViewModel[]>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel[])));
    }

    /// <summary>
    /// Takes the options being resolved and returns array metadata whose serialize path runs
    /// through DocumentFiscalPrintDataViewModelArraySerializeHandler, unless a runtime converter
    /// takes over.
    /// </summary>
    private JsonTypeInfo<DocumentFiscalPrintDataViewModel[]> Create_DocumentFiscalPrintDataViewModelArray(JsonSerializerOptions options)
    {
        // When the options carry a custom converter for this array type, the info built from that
        // converter is used and the collection metadata below is skipped, so the handler in this
        // class is not attached.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel[]>(options, out JsonTypeInfo<DocumentFiscalPrintDataViewModel[]> jsonTypeInfo))
        {
            // ObjectCreator stays null because an array has no parameterless constructor to create
            // it empty and fill it later. SerializeHandler connects the direct writer below to
            // this metadata.
            JsonCollectionInfoValues<DocumentFiscalPrintDataViewModel[]> jsonCollectionInfo = new JsonCollectionInfoValues<DocumentFiscalPrintDataViewModel[]>()
            {
                ObjectCreator = null,
                SerializeHandler = DocumentFiscalPrintDataViewModelArraySerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateArrayInfo(options, jsonCollectionInfo);
            // Null means this type sets no number handling of its own, so number formatting falls
            // back to whatever the options specify.
            jsonTypeInfo.NumberHandling = null;
        }

        // Set on both branches, so that info built from a runtime converter is also marked as
        // coming from this context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// A null array becomes the JSON literal null, not []. An empty array becomes [], and an array
    /// of two items becomes [ first, second ] in index order, each item written by the per-item
    /// handler.
    /// </summary>
    private void DocumentFiscalPrintDataViewModelArraySerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel[] value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        // The loop writes every slot, including null entries; how a null entry is written is up to
        // the per-item handler.
        for (int i = 0; i < value.Length; i++)
        {
            DocumentFiscalPrintDataViewModelSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }

    /// <summary>
    /// Gets metadata for the <see cref="global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel"/> type.
    /// </summary>
    public JsonTypeInfo<DocumentPaymentModeDataViewModel> DocumentPaymentModeDataViewModel
    {
        // Same one-time caching as the array property above, here keyed by the single payment mode
        // type.
        get => _DocumentPaymentModeDataViewModel ?? (_DocumentPaymentModeDataViewModel = (JsonTypeInfo<DocumentPaymentModeDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)));
    }

    /// <summary>
    /// Builds object metadata for payment mode data: how to create an instance, how to find its
    /// properties, and which direct writer to use.
    /// </summary>
    private JsonTypeInfo<DocumentPaymentModeDataViewModel> Create_DocumentPaymentModeDataViewModel(JsonSerializerOptions options)
    {
        // A converter registered at runtime for this type replaces the object metadata below, and
        // then neither the property list nor the direct writer from this class is used.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel>(options, out JsonTypeInfo<DocumentPaymentModeDataViewModel> jsonTypeInfo))
        {
            // Instances are created through the parameterless constructor and filled by the
            // property setters, because no parameterized constructor creator is given. The
            // property list is built lazily through the initializer, which ignores its argument
            // and uses the captured options. The constructor lookup by reflection runs only when
            // attributes on the constructor are asked for.
            JsonObjectInfoValues<DocumentPaymentModeDataViewModel> objectInfo = new JsonObjectInfoValues<DocumentPaymentModeDataViewModel>()
            {
                ObjectCreator = () => new global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DocumentPaymentModeDataViewModelPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = DocumentPaymentModeDataViewModelSerializeHandler
            };

            // The finished metadata pairs the creator and property list for reading with
            // DocumentPaymentModeDataViewModelSerializeHandler for writing.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<DocumentPaymentModeDataViewModel>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Returns exactly eight property infos in slots 0 to 7, in the order PaymentMode, Amount,
    /// Note, Schedules, IbanCode, Bank, BankTransferRecipient, BicSwiftCode. The local names skip
    /// numbers, but the slots stay contiguous. The array size must match the number of slots
    /// filled, since an unfilled slot would stay null.
    /// </summary>
    private static JsonPropertyInfo[] DocumentPaymentModeDataViewModelPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[8];

        // Getter and Setter cast the boxed object to the view model and read or assign PaymentMode
        // directly. The attribute factory finds the property by its name string and its exact
        // type, so renaming or retyping the property means this lookup has to change as well.
        JsonPropertyInfoValues<PaymentModeDataViewModel> info0 = new JsonPropertyInfoValues<PaymentModeDataViewModel>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).PaymentMode,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).PaymentMode = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "PaymentMode",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel).GetProperty("PaymentMode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZalsaTro.Shared.ViewModels.PaymentModeDataViewModel), global::System.Array.Empty<global::System.Type>(), null)
        };

        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
        // Both flags mark PaymentMode as non-nullable. When the options enforce nullable
        // annotations, a null value for this property is rejected when reading and when writing.
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;

        // A decimal is a value type and cannot be null, so no nullability flags are set for
        // Amount.
        JsonPropertyInfoValues<decimal> info1 = new JsonPropertyInfoValues<decimal>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).Amount,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).Amount = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Amount",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel).GetProperty("Amount", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(decimal), global::System.Array.Empty<global::System.Type>(), null)
        };

        // Slot 1. With NumberHandling null, reading Amount accepts a JSON number but not a quoted
        // string, unless the options allow strings.
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

        // Note is declared as string?, so its nullability flags stay at their defaults and a JSON
        // null reads and writes without error.
        JsonPropertyInfoValues<string?> info2 = new JsonPropertyInfoValues<string?>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).Note,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).Note = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Note",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel).GetProperty("Note", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
        };

        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

        // Schedules is an array of payment schedule items. Its values are read and written through
        // the metadata for that array type, which the options resolve.
        JsonPropertyInfoValues<DocumentPaymentScheduleDataViewModel[]> info3 = new JsonPropertyInfoValues<DocumentPaymentScheduleDataViewModel[]>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).Schedules,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).Schedules = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Schedules",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel).GetProperty("Schedules", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel[]), global::System.Array.Empty<global::System.Type>(), null)
        };

        properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
        // Like PaymentMode, Schedules is marked non-nullable in both directions, so enforced
        // nullable annotations reject a null array.
        properties[3].IsGetNullable = false;
        properties[3].IsSetNullable = false;

        JsonPropertyInfoValues<string?> info6 = new JsonPropertyInfoValues<string?>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).IbanCode,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).IbanCode = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IbanCode",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel).GetProperty("IbanCode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
        };

        // IbanCode goes into slot 4 even though its local is named info6. What matters is the slot
        // index, which must follow on from slot 3.
        properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info6);

        JsonPropertyInfoValues<string?> info7 = new JsonPropertyInfoValues<string?>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).Bank,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).Bank = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Bank",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel).GetProperty("Bank", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
        };

        // Slot 5, holding Bank, which is a nullable string with default nullability flags.
        properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info7);

        JsonPropertyInfoValues<string?> info10 = new JsonPropertyInfoValues<string?>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).BankTransferRecipient,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).BankTransferRecipient = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "BankTransferRecipient",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel).GetProperty("BankTransferRecipient", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
        };

        // Slot 6, holding BankTransferRecipient, which is read and written like the other optional
        // strings.
        properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info10);

        JsonPropertyInfoValues<string?> info11 = new JsonPropertyInfoValues<string?>()
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).BicSwiftCode,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel)obj).BicSwiftCode = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "BicSwiftCode",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel).GetProperty("BicSwiftCode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
        };

        // Slot 7 is the last one, so all eight slots are now filled before the array is returned.
        properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info11);

        return properties;
    }

    /// <summary>
    /// Writes the same eight properties in the same order as the metadata list. A null instance
    /// writes the literal null and no object. A string property that is null is written as
    /// "Name":null by WriteString, not left out. For example, an Amount of 12.5m is written as
    /// "Amount":12.5.
    /// </summary>
    private void DocumentPaymentModeDataViewModelSerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        // Every property below is written between this start and the matching WriteEndObject, so
        // the writer's depth goes back to where it was.
        writer.WriteStartObject();

        // The name has to be written on its own here, because the nested handler writes only a
        // value and no property name.
        writer.WritePropertyName(PropName_PaymentMode);
        PaymentModeDataViewModelSerializeHandler(writer, value.PaymentMode);
        // Decimal values are written as JSON numbers with no quotes. This path does not apply any
        // number handling from the options.
        writer.WriteNumber(PropName_Amount, value.Amount);
        writer.WriteString(PropName_Note, value.Note);
        // Same pattern as PaymentMode: the name is written here, and then the array handler writes
        // the array value, or null.
        writer.WritePropertyName(PropName_Schedules);
        DocumentPaymentScheduleDataViewModelArraySerializeHandler(writer, value.Schedules);
        // The four banking strings follow in a fixed order. Each one is written even when it is
        // null, so the object always has all eight keys.
        writer.WriteString(PropName_IbanCode, value.IbanCode);
        writer.WriteString(PropName_Bank, value.Bank);
        writer.WriteString(PropName_BankTransferRecipient, value.BankTransferRecipient);
        writer.WriteString(PropName_BicSwiftCode, value.BicSwiftCode);

        // Closes the object opened above, so an array handler can move on to the next element.
        writer.WriteEndObject();
    }

    /// <summary>
    /// Gets metadata for the <see cref="global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel"/>[] type.
    /// </summary>
    public JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel[]> DocumentPaymentModeDataViewModelArray
    {
        // Caches the metadata for arrays of payment mode data on the first read. The same cast
        // assumption applies as for the fiscal print array property.
        get => _DocumentPaymentModeDataViewModelArray ?? (_DocumentPaymentModeDataViewModelArray = (JsonTypeInfo<DocumentPaymentModeDataViewModel[]>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel[])));
    }

    /// <summary>
    /// Builds the metadata for arrays of payment mode data, which links the element metadata to the
    /// array writer below.
    /// </summary>
    private JsonTypeInfo<DocumentPaymentModeDataViewModel[]> Create_DocumentPaymentModeDataViewModelArray(JsonSerializerOptions options)
    {
        // A converter registered at runtime for this array type bypasses the collection metadata
        // and the loop writer in this class.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel[]>(options, out JsonTypeInfo<DocumentPaymentModeDataViewModel[]> jsonTypeInfo))
        {
            // No creator is given, for the same reason as for the fiscal print array: an array
            // cannot be created empty and filled in place.
            JsonCollectionInfoValues<DocumentPaymentModeDataViewModel[]> jsonCollectionInfo = new JsonCollectionInfoValues<DocumentPaymentModeDataViewModel[]>()
            {
                ObjectCreator = null,
                SerializeHandler = DocumentPaymentModeDataViewModelArraySerializeHandler
            };

            // NumberHandling is left null right after creation, so the options decide how numbers
            // in this array type are handled.
            jsonTypeInfo = JsonMetadataServices.CreateArrayInfo(options, jsonCollectionInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // The context is marked as the source on both branches, matching the other Create_
        // methods.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// A null array becomes null. Otherwise each element, null or not, goes to
    /// DocumentPaymentModeDataViewModelSerializeHandler, which writes null for a null element and a
    /// full eight-key object for any other element.
    /// </summary>
    private void DocumentPaymentModeDataViewModelArraySerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentPaymentModeDataViewModel[] value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartArray();

        // Elements are written in index order. For example, a three-element array gives [ obj0,
        // obj1, obj2 ], with no separator logic needed here because the writer inserts the commas.
        for (int i = 0; i < value.Length; i++)
        {
            DocumentPaymentModeDataViewModelSerializeHandler(writer, value[i]);
        }

        writer.WriteEndArray();
    }

    /// <summary>
    /// Gets metadata for the <see cref="global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel"/> type.
    /// </summary>
    public JsonTypeInfo<DocumentPaymentScheduleDataViewModel> DocumentPaymentScheduleDataViewModel
    {
        // Caches the metadata for payment schedule data on the first read and returns the cached
        // instance on every later read.
        get => _DocumentPaymentScheduleDataViewModel ?? (_DocumentPaymentScheduleDataViewModel = (JsonTypeInfo<DocumentPaymentScheduleDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel)));
    }

    /// <summary>
    /// Builds object metadata for payment schedule data in the same way as for payment mode data,
    /// but with its own property initializer and writer.
    /// </summary>
    private JsonTypeInfo<DocumentPaymentScheduleDataViewModel> Create_DocumentPaymentScheduleDataViewModel(JsonSerializerOptions options)
    {
        // A converter registered at runtime for the schedule type takes precedence over the object
        // metadata assembled below.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel>(options, out JsonTypeInfo<DocumentPaymentScheduleDataViewModel> jsonTypeInfo))
        {
            // Schedule instances come from the parameterless constructor. Their properties come
            // lazily from DocumentPaymentScheduleDataViewModelPropInit using the captured options,
            // and the values are written by DocumentPaymentScheduleDataViewModelSerializeHandler.
            JsonObjectInfoValues<DocumentPaymentScheduleDataViewModel> objectInfo = new JsonObjectInfoValues<DocumentPaymentScheduleDataViewModel>()
            {
                ObjectCreator = () => new global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DocumentPaymentScheduleDataViewModelPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentPaymentScheduleDataViewModel).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = DocumentPaymentScheduleDataViewModelSerializeHandler
            };

            // The resulting metadata is what the Schedules property of payment mode data relies on
            // for each item when the options resolve the schedule array type.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<DocumentPaymentScheduleDataViewModel>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        // The context is marked as the source of this metadata before it is returned, as it is for
        // every type in the context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
