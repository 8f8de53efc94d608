/*
 * Supplies System.Text.Json metadata and direct writers for arrays of
 * DocumentAmountVariationDataViewModel and for DocumentDataViewModel, as one part of this
 * serializer context. Each public property caches a JsonTypeInfo fetched from Options, while the
 * Create_ methods build that metadata, either taking what a runtime custom converter provides or
 * describing the type themselves and attaching a serialize handler. The array handler writes each
 * element through the element handler, which emits a fixed sequence of eleven properties, sending
 * the three enum values back through the context's own enum type infos. The property-name fields
 * and cache fields are shared with the rest of the partial class.
 */
namespace ZalsaTro.Shared.ViewModels;

using global::Telvevan.MVVM.Enums;
using global::Telvevan.MVVM.ViewModels;
using global::System;
using global::System.Collections.Generic;
using global::System.Text.Encodings.Web;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;
using global::System.Text.Json.Serialization.Metadata;

public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Lazily cached type info for the array type: the first read asks Options.GetTypeInfo and
    /// stores the result in the backing field, and later reads return the stored instance. The
    /// direct cast throws InvalidCastException if the options resolve the array type to info of
    /// another generic type.
    /// </summary>
    public JsonTypeInfo<DocumentAmountVariationDataViewModel[]> DocumentAmountVariationDataViewModelArray
    {
        get => _DocumentAmountVariationDataViewModelArray ?? (_DocumentAmountVariationDataViewModelArray = (JsonTypeInfo<DocumentAmountVariationDataViewModel[]>)Options.GetTypeInfo(typeof(DocumentAmountVariationDataViewModel[])));
    }

    /// <summary>
    /// Builds the array metadata, preferring a runtime custom converter for the array type when the
    /// options have one; in that case the returned info comes from the converter and the handler
    /// below is not attached.
    /// </summary>
    private JsonTypeInfo<DocumentAmountVariationDataViewModel[]> Create_DocumentAmountVariationDataViewModelArray(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<DocumentAmountVariationDataViewModel[]>(options, out JsonTypeInfo<DocumentAmountVariationDataViewModel[]> jsonTypeInfo))
        {
            // No ObjectCreator is given because array construction is left to CreateArrayInfo; the
            // SerializeHandler gives the serializer a direct writer for the whole array.
            JsonCollectionInfoValues<DocumentAmountVariationDataViewModel[]> values = new JsonCollectionInfoValues<DocumentAmountVariationDataViewModel[]>
            {
                ObjectCreator = null,
                SerializeHandler = DocumentAmountVariationDataViewModelArraySerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateArrayInfo<DocumentAmountVariationDataViewModel>(options, values);
            // A null NumberHandling sets no type-level override, so the number handling configured
            // on the options applies.
            jsonTypeInfo.NumberHandling = null;
        }
        // Set on both branches, so converter-based and built metadata alike report this context as
        // the resolver they came from.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Writes the array without per-element metadata lookups. A null array becomes JSON null and an
    /// empty one becomes []; with two elements the output is [ {...}, {...} ], and a null element
    /// is written as null in its slot by the element handler.
    /// </summary>
    private void DocumentAmountVariationDataViewModelArraySerializeHandler(Utf8JsonWriter writer, DocumentAmountVariationDataViewModel[] value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartArray();
        for (int i = 0; i < value.Length; i++)
        {
            DocumentAmountVariationDataViewModelSerializeHandler(writer, value[i]);
        }
        writer.WriteEndArray();
    }

    /// <summary>
    /// Describes the eleven properties used when metadata rather than the fast writer drives
    /// (de)serialization. The array length must equal the number of slots filled, indexes 0 to 10,
    /// so adding a property means growing the array and adding a slot. Every property is declared
    /// on AmountVariationBaseViewModel&lt;DocumentAmountVariationType&gt;, so the static getters
    /// and setters cast the boxed object to that base type instead of reflecting at run time; only
    /// AttributeProviderFactory uses reflection, looking the property up by name and exact type
    /// with public and non-public instance flags.
    /// </summary>
    private static JsonPropertyInfo[] DocumentAmountVariationDataViewModelPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] array = new JsonPropertyInfo[11];
        // Id is a long with no custom converter or name override, so its JSON name follows the
        // options' naming policy applied to "Id".
        JsonPropertyInfoValues<long> values = new JsonPropertyInfoValues<long>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>),
            Converter = null,
            Getter = static (object obj) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Id,
            Setter = static (object obj, long value) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Id = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Id",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>).GetProperty("Id", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(long), Array.Empty<global::System.Type>(), null)
        };
        // CreatePropertyInfo binds each description to these options; the slot order here is the
        // order the metadata lists the properties.
        array[0] = JsonMetadataServices.CreatePropertyInfo(options, values);
        // Type uses the DocumentAmountVariationType enum; with Converter null the converter comes
        // from the options' resolution for that enum.
        JsonPropertyInfoValues<DocumentAmountVariationType> values2 = new JsonPropertyInfoValues<DocumentAmountVariationType>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>),
            Converter = null,
            Getter = static (object obj) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Type,
            Setter = static (object obj, DocumentAmountVariationType value) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Type = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Type",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>).GetProperty("Type", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(DocumentAmountVariationType), Array.Empty<global::System.Type>(), null)
        };
        array[1] = JsonMetadataServices.CreatePropertyInfo(options, values2);
        // Sign is typed by SignType from another namespace, which is why the type name is fully
        // qualified; its converter is likewise resolved through the options.
        JsonPropertyInfoValues<global::Telvevan.Common.Enums.SignType> values3 = new JsonPropertyInfoValues<global::Telvevan.Common.Enums.SignType>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>),
            Converter = null,
            Getter = static (object obj) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Sign,
            Setter = static (object obj, global::Telvevan.Common.Enums.SignType value) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Sign = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Sign",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>).GetProperty("Sign", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::Telvevan.Common.Enums.SignType), Array.Empty<global::System.Type>(), null)
        };
        array[2] = JsonMetadataServices.CreatePropertyInfo(options, values3);
        // ValueType holds an AmountValueType; the getter and setter pair reads and writes through
        // the base-class property.
        JsonPropertyInfoValues<global::Telvevan.Common.Enums.AmountValueType> values4 = new JsonPropertyInfoValues<global::Telvevan.Common.Enums.AmountValueType>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>),
            Converter = null,
            Getter = static (object obj) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).ValueType,
            Setter = static (object obj, global::Telvevan.Common.Enums.AmountValueType value) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).ValueType = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ValueType",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>).GetProperty("ValueType", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::Telvevan.Common.Enums.AmountValueType), Array.Empty<global::System.Type>(), null)
        };
        array[3] = JsonMetadataServices.CreatePropertyInfo(options, values4);
        // Description is the only reference-typed property in this set, so its getter can return
        // null.
        JsonPropertyInfoValues<string> values5 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>),
            Converter = null,
            Getter = static (object obj) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Description,
            Setter = static (object obj, string value) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Description = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Description",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>).GetProperty("Description", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), Array.Empty<global::System.Type>(), null)
        };
        array[4] = JsonMetadataServices.CreatePropertyInfo(options, values5);
        // Percentage is the first of six decimal properties that share the same shape, differing
        // only in name and accessor.
        JsonPropertyInfoValues<decimal> values6 = new JsonPropertyInfoValues<decimal>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>),
            Converter = null,
            Getter = static (object obj) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Percentage,
            Setter = static (object obj, decimal value) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Percentage = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Percentage",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>).GetProperty("Percentage", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(decimal), Array.Empty<global::System.Type>(), null)
        };
        array[5] = JsonMetadataServices.CreatePropertyInfo(options, values6);
        // Amount is stored separately from Percentage; this metadata keeps both, whichever one the
        // value type field selects.
        JsonPropertyInfoValues<decimal> values7 = new JsonPropertyInfoValues<decimal>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>),
            Converter = null,
            Getter = static (object obj) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Amount,
            Setter = static (object obj, decimal value) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).Amount = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Amount",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>).GetProperty("Amount", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(decimal), Array.Empty<global::System.Type>(), null)
        };
        array[6] = JsonMetadataServices.CreatePropertyInfo(options, values7);
        // NetAmountRef and the following GrossAmountRef are plain decimal properties read and
        // written through the base class.
        JsonPropertyInfoValues<decimal> values8 = new JsonPropertyInfoValues<decimal>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>),
            Converter = null,
            Getter = static (object obj) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).NetAmountRef,
            Setter = static (object obj, decimal value) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).NetAmountRef = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "NetAmountRef",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>).GetProperty("NetAmountRef", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(decimal), Array.Empty<global::System.Type>(), null)
        };
        array[7] = JsonMetadataServices.CreatePropertyInfo(options, values8);
        JsonPropertyInfoValues<decimal> values9 = new JsonPropertyInfoValues<decimal>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>),
            Converter = null,
            Getter = static (object obj) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).GrossAmountRef,
            Setter = static (object obj, decimal value) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).GrossAmountRef = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "GrossAmountRef",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>).GetProperty("GrossAmountRef", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(decimal), Array.Empty<global::System.Type>(), null)
        };
        array[8] = JsonMetadataServices.CreatePropertyInfo(options, values9);
        // NetComputedAmount and GrossComputedAmount are also settable here, so metadata-driven
        // reading can assign them like any other property.
        JsonPropertyInfoValues<decimal> values10 = new JsonPropertyInfoValues<decimal>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>),
            Converter = null,
            Getter = static (object obj) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).NetComputedAmount,
            Setter = static (object obj, decimal value) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).NetComputedAmount = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "NetComputedAmount",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>).GetProperty("NetComputedAmount", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(decimal), Array.Empty<global::System.Type>(), null)
        };
        array[9] = JsonMetadataServices.CreatePropertyInfo(options, values10);
        JsonPropertyInfoValues<decimal> values11 = new JsonPropertyInfoValues<decimal>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>),
            Converter = null,
            Getter = static (object obj) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).GrossComputedAmount,
            Setter = static (object obj, decimal value) => ((AmountVariationBaseViewModel<DocumentAmountVariationType>)obj).GrossComputedAmount = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "GrossComputedAmount",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(AmountVariationBaseViewModel<DocumentAmountVariationType>).GetProperty("GrossComputedAmount", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(decimal), Array.Empty<global::System.Type>(), null)
        };
        // Index 10 is the last slot; an unfilled slot would leave a null entry in the returned
        // array.
        array[10] = JsonMetadataServices.CreatePropertyInfo(options, values11);
        return array;
    }

    /// <summary>
    /// Writes one element as a JSON object with properties in a fixed order: Id, Type, Sign,
    /// ValueType, Description, then the six decimals. A null element becomes JSON null. Names come
    /// from the shared PropName_ fields, so output names change only if those fields change.
    /// </summary>
    private void DocumentAmountVariationDataViewModelSerializeHandler(Utf8JsonWriter writer, DocumentAmountVariationDataViewModel value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        // WriteNumber on a long writes the integer directly, for example 42 becomes 42.
        writer.WriteNumber(PropName_Id, value.Id);
        writer.WritePropertyName(PropName_Type);
        // The enums are passed through JsonSerializer.Serialize with this context's own type info
        // rather than written as raw numbers, so whatever converter that info carries decides
        // whether the value appears as a number or a string.
        JsonSerializer.Serialize(writer, value.Type, DocumentAmountVariationType);
        writer.WritePropertyName(PropName_Sign);
        JsonSerializer.Serialize(writer, value.Sign, SignType);
        writer.WritePropertyName(PropName_ValueType);
        JsonSerializer.Serialize(writer, value.ValueType, AmountValueType);
        // WriteString with a null Description writes JSON null for this property instead of
        // omitting it.
        writer.WriteString(PropName_Description, value.Description);
        // Decimals are written in invariant format and keep their scale, so a Percentage of 12.50m
        // appears as 12.50.
        writer.WriteNumber(PropName_Percentage, value.Percentage);
        writer.WriteNumber(PropName_Amount, value.Amount);
        writer.WriteNumber(PropName_NetAmountRef, value.NetAmountRef);
        writer.WriteNumber(PropName_GrossAmountRef, value.GrossAmountRef);
        writer.WriteNumber(PropName_NetComputedAmount, value.NetComputedAmount);
        writer.WriteNumber(PropName_GrossComputedAmount, value.GrossComputedAmount);
        // Closing the object here pairs with WriteStartObject above; each of the eleven properties
        // is always written, with no ignore conditions checked.
        writer.WriteEndObject();
    }

    /// <summary>
    /// Same caching pattern as the array property: the first read resolves through Options and
    /// stores the result, and later reads reuse it.
    /// </summary>
    public JsonTypeInfo<DocumentDataViewModel> DocumentDataViewModel
    {
        get => _DocumentDataViewModel ?? (_DocumentDataViewModel = (JsonTypeInfo<DocumentDataViewModel>)Options.GetTypeInfo(typeof(DocumentDataViewModel)));
    }

    /// <summary>
    /// Builds object metadata for DocumentDataViewModel unless a runtime custom converter for that
    /// type is present in the options.
    /// </summary>
    private JsonTypeInfo<DocumentDataViewModel> Create_DocumentDataViewModel(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<DocumentDataViewModel>(options, out JsonTypeInfo<DocumentDataViewModel> jsonTypeInfo))
        {
            // The object is created with its parameterless constructor; the property initializer
            // ignores its argument and calls DocumentDataViewModelPropInit with the captured
            // options, so the properties are described against the same options this info is built
            // for.
            JsonObjectInfoValues<DocumentDataViewModel> objectInfo = new JsonObjectInfoValues<DocumentDataViewModel>
            {
                ObjectCreator = () => new DocumentDataViewModel(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DocumentDataViewModelPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(DocumentDataViewModel).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, Array.Empty<global::System.Type>(), null),
                SerializeHandler = DocumentDataViewModelSerializeHandler
            };
            // CreateObjectInfo combines creator, property metadata and the serialize handler into
            // the type info for these options.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<DocumentDataViewModel>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }
        // Marks the object metadata as coming from this context, matching the array case above.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
