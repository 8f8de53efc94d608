/*
 * Supplies System.Text.Json metadata and fast writers for DocumentAdditionalAmountDataViewModel
 * and its array, plus the type info for DocumentAmountVariationDataViewModel, inside the shared
 * serializer context. The property initializer gives the library one getter and setter per
 * property, which it uses when reading and when writing from metadata. The serialize handlers
 * write the same properties in the same order straight to a Utf8JsonWriter, and the array handler
 * calls the object handler for each element. The public type-info properties fetch their value
 * once from Options.GetTypeInfo and keep it in a field. The Create_ methods build the metadata
 * behind those lookups and stamp this context as its source.
 */
namespace ZalsaTro.Shared.ViewModels;

[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Telvevan.MVVM.ViewModels.EmptyViewModel))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairResultViewModel))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DeviceConfigurationDataViewModel[]))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DocumentDataViewModel))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel))]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.15.2326")]
public partial class ZalsaTroSharedViewModelJsonSerializerContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
    /// <summary>
    /// Builds the twelve property descriptors for DocumentAdditionalAmountDataViewModel. Each one
    /// pairs a typed getter and setter with a lazily resolved reflection handle. The array index
    /// follows the order the fast-path handler writes the properties, so adding, removing or
    /// reordering a property means changing this method and that handler together.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] DocumentAdditionalAmountDataViewModelPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        // The size is fixed at 12 and must equal the number of entries filled below. A thirteenth
        // property needs a larger array, or its assignment throws IndexOutOfRangeException.
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[12];

        // The configuration id is Nullable<int>, so the serializer can read and write it as either
        // a number or JSON null. Its reflection lookup below therefore asks for typeof(int?).
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
        {
            // These flags describe the member as a public, non-virtual instance property. The same
            // pattern repeats for every descriptor in this method.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).DocumentAdditionalAmountConfigurationId,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).DocumentAdditionalAmountConfigurationId = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DocumentAdditionalAmountConfigurationId",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("DocumentAdditionalAmountConfigurationId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int?), global::System.Array.Empty<global::System.Type>(), null),
        };

        // Binds the descriptor to these options. The finished JsonPropertyInfo is what the library
        // uses to read the property from JSON.
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

        // Order is a plain int, so a JSON null cannot fill it.
        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).Order,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).Order = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Order",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("Order", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

        // VatCode holds a nested view model. On the fast path it is written through its own
        // handler, but here its converter is resolved from the options like any other type.
        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).VatCode,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).VatCode = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "VatCode",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("VatCode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

        // Description is string?, while the reflection lookup below uses typeof(string), because
        // nullable reference annotations do not change the runtime type.
        var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).Description,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).Description = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Description",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
        // Description is typed as a nullable string and is marked nullable here, so the
        // serializer writes and reads a null Description as JSON null, as the fast-path writer does.
        properties[3].IsGetNullable = true;
        properties[3].IsSetNullable = true;

        // The three amounts below are decimal, which keeps a value such as 12.50 exact instead of
        // rounding it through a binary floating-point type.
        var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<decimal>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).TaxableAmountRef,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).TaxableAmountRef = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TaxableAmountRef",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("TaxableAmountRef", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(decimal), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

        var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<decimal>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).GeneratedTaxableAmount,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).GeneratedTaxableAmount = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "GeneratedTaxableAmount",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("GeneratedTaxableAmount", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(decimal), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

        var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<decimal>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).GeneratedVatAmount,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).GeneratedVatAmount = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "GeneratedVatAmount",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("GeneratedVatAmount", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(decimal), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

        // IsChargedToCustomer is a bool, so it reads and writes as JSON true or false.
        var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).IsChargedToCustomer,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).IsChargedToCustomer = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "IsChargedToCustomer",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("IsChargedToCustomer", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

        // TargetAmountType is an enum with no converter named here. Whether it appears as a number
        // or a name depends on what the options supply for that enum.
        var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::Telvevan.MVVM.Enums.DocumentAmountType>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).TargetAmountType,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).TargetAmountType = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TargetAmountType",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("TargetAmountType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::Telvevan.MVVM.Enums.DocumentAmountType), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

        var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<decimal>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).AdditionalAmountValue,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).AdditionalAmountValue = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "AdditionalAmountValue",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("AdditionalAmountValue", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(decimal), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

        // Mappings is a reference-typed array with no nullable marker, unlike
        // AdditionalAmountIdsToExclude below.
        var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).Mappings,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).Mappings = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Mappings",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("Mappings", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info10);
        // Both nullability flags are cleared to match that non-nullable declaration. When the
        // options respect nullable annotations, a null Mappings is refused both on write and on
        // read through this metadata.
        properties[10].IsGetNullable = false;
        properties[10].IsSetNullable = false;

        // AdditionalAmountIdsToExclude is int[]?. Its reflection lookup uses typeof(int[]), for
        // the same reason as Description.
        var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int[]?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel),
            Converter = null,
            Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).AdditionalAmountIdsToExclude,
            Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel)obj).AdditionalAmountIdsToExclude = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "AdditionalAmountIdsToExclude",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel).GetProperty("AdditionalAmountIdsToExclude", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int[]), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info11);
        // AdditionalAmountIdsToExclude is typed int[]? and marked nullable here, so the
        // metadata accepts null as the property type allows; keep this in
        // step with the property's annotations if either changes.
        properties[11].IsGetNullable = true;
        properties[11].IsSetNullable = true;

        // Callers receive the filled array. It is built on each call, so nothing here is shared
        // between different options instances.
        return properties;
    }

    /// <summary>
    /// Writes one view model as a JSON object without looking up per-property metadata. A null
    /// instance becomes JSON null, and the method returns before any object is started.
    /// </summary>
    private void DocumentAdditionalAmountDataViewModelSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        // The object opened here is closed at the end of the method. Every property is written in
        // between in a fixed order, with names taken from the PropName_ fields.
        writer.WriteStartObject();
        writer.WritePropertyName(PropName_DocumentAdditionalAmountConfigurationId);
        // The nullable id goes through the context's int? type info, not WriteNumber. This lets a
        // missing value come out as JSON null: an id of 7 is written as 7, and no id is written as
        // null.
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.DocumentAdditionalAmountConfigurationId, NullableInt32);
        // WriteNumber writes the name and value in one call. The nullable and nested members
        // around it need a separate WritePropertyName first, because a helper writes their values.
        writer.WriteNumber(PropName_Order, value.Order);
        writer.WritePropertyName(PropName_VatCode);
        // The nested VatCode object is written inline by its own handler, inside this object, with
        // no extra serializer call.
        VatCodeDataViewModelSerializeHandler(writer, value.VatCode);
        // WriteString writes JSON null when Description is null, so the property is always present
        // in the output.
        writer.WriteString(PropName_Description, value.Description);
        writer.WriteNumber(PropName_TaxableAmountRef, value.TaxableAmountRef);
        writer.WriteNumber(PropName_GeneratedTaxableAmount, value.GeneratedTaxableAmount);
        writer.WriteNumber(PropName_GeneratedVatAmount, value.GeneratedVatAmount);
        // Writes the bool directly as true or false.
        writer.WriteBoolean(PropName_IsChargedToCustomer, value.IsChargedToCustomer);
        writer.WritePropertyName(PropName_TargetAmountType);
        // The enum goes through the context's DocumentAmountType type info, so its JSON form
        // follows that metadata rather than a number written here.
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.TargetAmountType, DocumentAmountType);
        writer.WriteNumber(PropName_AdditionalAmountValue, value.AdditionalAmountValue);
        writer.WritePropertyName(PropName_Mappings);
        // Mappings is handed to the array handler for that element type. That handler writes the
        // whole array value after the name above.
        EntityMappingDataViewModelArraySerializeHandler(writer, value.Mappings);
        writer.WritePropertyName(PropName_AdditionalAmountIdsToExclude);
        // The id list is written by the int-array handler. This property is the last one before
        // the object is closed.
        Int32ArraySerializeHandler(writer, value.AdditionalAmountIdsToExclude);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for a given type.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel[]> DocumentAdditionalAmountDataViewModelArray
    {
        // On first access the type info is fetched from Options.GetTypeInfo, cast to the typed
        // form and kept in the field, so later reads return the field directly. No lock is taken,
        // so concurrent first reads may each fetch it, and the last assignment stays.
        get => _DocumentAdditionalAmountDataViewModelArray ?? (_DocumentAdditionalAmountDataViewModelArray = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel[]>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel[])));
    }

    /// <summary>
    /// Builds the metadata for arrays of the additional-amount view model. The result is used
    /// whenever such an array is serialized, including from the array handler's callers.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel[]> Create_DocumentAdditionalAmountDataViewModelArray(global::System.Text.Json.JsonSerializerOptions options)
    {
        // If the helper supplies a type info for this array type through its out parameter, that
        // one is used as is and the array metadata below is not built.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel[]>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel[]> jsonTypeInfo))
        {
            var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel[]>
            {
                // ObjectCreator stays null because an array has no parameterless constructor to
                // call. Only the fast-path writer is supplied here.
                ObjectCreator = null,
                SerializeHandler = DocumentAdditionalAmountDataViewModelArraySerializeHandler,
            };

            // CreateArrayInfo turns the collection values into array metadata bound to these
            // options.
            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateArrayInfo(options, objectInfo);
            // Assigns the default number-handling value at type level, in line with NumberHandling
            // = default on each property.
            jsonTypeInfo.NumberHandling = default;
        }
        // Runs on both branches, so the helper-supplied metadata is also recorded as coming from
        // this context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Writes an array of view models as a JSON array. A null array becomes JSON null instead of an
    /// empty array.
    /// </summary>
    private void DocumentAdditionalAmountDataViewModelArraySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentAdditionalAmountDataViewModel[]? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        // Each element, including a null one, goes through the object handler. An array holding
        // one model and then null is written as one object followed by null.
        writer.WriteStartArray();
        for (int i = 0; i < value.Length; i++)
        {
            DocumentAdditionalAmountDataViewModelSerializeHandler(writer, value[i]);
        }

        // Closes the array opened above. An empty input array therefore yields an empty JSON
        // array.
        writer.WriteEndArray();
    }

    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for a given type.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel> DocumentAmountVariationDataViewModel
    {
        // Uses the same cache-on-first-read pattern as the array property above, with its own
        // backing field.
        get => _DocumentAmountVariationDataViewModel ?? (_DocumentAmountVariationDataViewModel = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel)));
    }

    /// <summary>
    /// Builds the object metadata for DocumentAmountVariationDataViewModel, unless the helper below
    /// supplies type info for it.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel> Create_DocumentAmountVariationDataViewModel(global::System.Text.Json.JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel> jsonTypeInfo))
        {
            var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel>
            {
                // Reading JSON creates the instance through its parameterless constructor and then
                // fills it through property setters. No parameterized constructor is used, since
                // that creator is null.
                ObjectCreator = static () => new global::ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => DocumentAmountVariationDataViewModelPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentAmountVariationDataViewModel).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = DocumentAmountVariationDataViewModelSerializeHandler,
            };

            // CreateObjectInfo combines the creator, the property initializer and the writer into
            // one type info bound to these options.
            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = default;
        }
        // Marks this context as the source of the result, whichever branch produced it, before it
        // is returned to the caller.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

}
