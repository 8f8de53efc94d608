/*
 * Describes JSON metadata for two view models, VatCodeDataViewModel and WorkstationDataViewModel,
 * and for a group of enum types, all inside the partial serializer context. For each view model, a
 * Create_ method builds the object's type info. It links three things: a parameterless creator, a
 * lazily run property initializer (the PropInit methods) and a fast write handler (the
 * SerializeHandler methods). Public properties cache each JsonTypeInfo on first read and get it
 * through Options. For every enum, a Create_ method uses a converter that the options supply at
 * run time when one is registered. Otherwise it uses the library's enum converter. The nullable
 * enum uses a wrapping nullable converter instead.
 */
#nullable disable annotations
#nullable disable warnings

// Suppress warnings about [Obsolete] member usage in generated code.
#pragma warning disable CS0612, CS0618

namespace ZalsaTro.Shared.ViewModels
{
    /// <summary>
    /// Default, reflection-free JSON serialization behaviors generated for ZalsaTro.Shared.ViewModels.ZalsaTroSharedViewModelJsonSerializerContext
    /// </summary>
    public partial class ZalsaTroSharedViewModelJsonSerializerContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
        /// <summary>
        /// Builds the per-property metadata that the serializer uses for reading, and for writing
        /// whenever it does not take the handler below. One entry is built for each public property
        /// of VatCodeDataViewModel. The options are passed into each CreatePropertyInfo call, so
        /// converters, naming and number settings are resolved against the same options that asked
        /// for the type.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] VatCodeDataViewModelPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Has five slots, indexed 0 to 4: VatCodeId, Code, Description, Value and Mappings.
            // The slot order is the order of the properties in the contract. Adding a property
            // means enlarging this array and filling the new slot.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

            // The getter and setter are static lambdas that cast the untyped object to the view
            // model. They read or assign the property directly, so reading and writing need no
            // reflection.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                // A null Converter means the converter for int comes from the options. A null
                // IgnoreCondition and a null NumberHandling defer to the options' defaults in the
                // same way.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel)obj).VatCodeId,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel)obj).VatCodeId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VatCodeId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel).GetProperty("VatCodeId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            // Merges the fixed values above with the options to produce the usable
            // JsonPropertyInfo for VatCodeId. This is an int, so no nullability flags follow it.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Code is a string property. Its JSON name is derived from PropertyName because
            // JsonPropertyName is null, meaning no explicit name attribute applies.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel)obj).Code,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel)obj).Code = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Code",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel).GetProperty("Code", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Marks the string as non-nullable for both reading and writing. When the options ask
            // the serializer to respect nullable annotations, a null Code is then rejected instead
            // of being written or accepted.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            // Description has the same shape as Code: a string with no custom converter, followed
            // by the same non-nullable marking.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel)obj).Description,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel)obj).Description = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            // Makes the same non-nullable marking as for Code, so Description is checked the same
            // way when nullable annotations are enforced.
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            // Value is a decimal. NumberHandling is null, so whether it may be read from or
            // written as a quoted string depends only on the options.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<decimal>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel)obj).Value,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel)obj).Value = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(decimal), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            // Decimal is a value type and can never be null, so unlike the string and array slots
            // it gets no IsGetNullable or IsSetNullable marking.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // Mappings is an array of EntityMappingDataViewModel. Its element metadata is resolved
            // through the options when this property info is created.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel)obj).Mappings,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel)obj).Mappings = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Mappings",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel).GetProperty("Mappings", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);
            // The array reference is marked non-nullable like the strings. With nullable
            // annotations enforced, a null Mappings or a JSON null for it is refused.
            properties[4].IsGetNullable = false;
            properties[4].IsSetNullable = false;

            // The returned array is consumed by the object info built in the matching Create_
            // method. There the PropertyMetadataInitializer calls this method only when property
            // metadata is first needed.
            return properties;
        }

        /// <summary>
        /// Writes a VatCodeDataViewModel straight to the writer, without walking the property
        /// metadata. The names come from PropName_ fields. The Code, Description and Mappings names
        /// are shared with the workstation handler below.
        /// </summary>
        private void VatCodeDataViewModelSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.VatCodeDataViewModel? value)
        {
            // A null model becomes a JSON null token, not an empty object, and nothing else is
            // written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Every property is written in the same order as the metadata slots, each one
            // unconditionally. No ignore rule is checked here.
            writer.WriteStartObject();

            // The int and the decimal go out as JSON numbers. For example, VatCodeId 7 is written
            // as the number 7, not the string "7".
            writer.WriteNumber(PropName_VatCodeId, value.VatCodeId);
            writer.WriteString(PropName_Code, value.Code);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteNumber(PropName_Value, value.Value);
            // The name is written on its own first, because the array value is produced by a
            // separate handler that writes only a value.
            writer.WritePropertyName(PropName_Mappings);
            // Passes the Mappings array, which may be null, on to the array handler. The same
            // handler is reused for the workstation's Mappings.
            EntityMappingDataViewModelArraySerializeHandler(writer, value.Mappings);

            // Closes the object opened above. Start and end calls must stay paired, or the
            // writer's JSON structure is left unbalanced.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel> WorkstationDataViewModel
        {
            // The first read asks Options to resolve the type, which leads into
            // Create_WorkstationDataViewModel. The result is stored in _WorkstationDataViewModel,
            // and later reads return the stored instance without going back to the options.
            get => _WorkstationDataViewModel ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel));
        }

        /// <summary>
        /// Produces the type info for WorkstationDataViewModel, and it is structured like the
        /// VatCode path. A converter the options supply at run time takes precedence. Otherwise the
        /// object contract is assembled from a creator, the lazy property initializer and the fast
        /// write handler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel> Create_WorkstationDataViewModel(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options carry a custom converter for this type, jsonTypeInfo comes back
            // filled and the whole object contract below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel>? jsonTypeInfo))
            {
                // The property initializer ignores its argument and calls
                // WorkstationDataViewModelPropInit with the captured options. That way the
                // property list is built only when first needed, not when the type info is
                // created.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel>
                {
                    // Reading needs a parameterless constructor, because no parameterized creator
                    // or constructor-parameter metadata is given. The attribute factory locates
                    // that same constructor through reflection only when attributes are requested.
                    ObjectCreator = static () => new global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => WorkstationDataViewModelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = WorkstationDataViewModelSerializeHandler
                };

                // Combines the object values with the options into the final type info. Here the
                // property initializer and the serialize handler become attached.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null value here leaves number handling for this type to the options.
                jsonTypeInfo.NumberHandling = null;
            }

            // Runs on both branches, so type info from a converter supplied at run time is also
            // tagged as having come from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Fills four property slots for WorkstationDataViewModel: WorkstationId, Code, Description
        /// and Mappings. It follows the same pattern as VatCodeDataViewModelPropInit, but has no
        /// Value slot.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] WorkstationDataViewModelPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The size of 4 must match the number of slots assigned below. A slot left unassigned
            // would leave a null entry in the returned array.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];

            // WorkstationId is an int read and written through static cast lambdas. Converter,
            // ignore and number settings all come from the options.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel)obj).WorkstationId,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel)obj).WorkstationId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "WorkstationId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel).GetProperty("WorkstationId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            // This slot is a value-type property, so it has no nullability marking.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Code here belongs to the workstation view model. It shares only its name, and the
            // PropName_Code field used by the handler, with the VatCode property.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel)obj).Code,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel)obj).Code = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Code",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel).GetProperty("Code", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Marks Code as non-nullable on get and set, so it is refused as null when the options
            // enforce nullable annotations.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            // Description is again a string with default handling, followed by the same
            // non-nullable marking.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel)obj).Description,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel)obj).Description = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            // Makes the same non-nullable marking as for Code.
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            // The Mappings array uses the same element type as in VatCodeDataViewModel, so both
            // view models share one array contract resolved through the options.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel),
                Converter = null,
                Getter = static obj => ((global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel)obj).Mappings,
                Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel)obj).Mappings = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Mappings",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel).GetProperty("Mappings", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZalsaTro.Shared.ViewModels.EntityMappingDataViewModel[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };

            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
            // The array reference is treated as non-nullable, matching the VatCode Mappings
            // property.
            properties[3].IsGetNullable = false;
            properties[3].IsSetNullable = false;

            // The returned array is consumed lazily through the PropertyMetadataInitializer set in
            // Create_WorkstationDataViewModel.
            return properties;
        }

        /// <summary>
        /// Writes a workstation model directly, in the same order as its metadata slots. It reuses
        /// the PropName_ fields and the Mappings array handler shared with the VatCode handler.
        /// </summary>
        private void WorkstationDataViewModelSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.WorkstationDataViewModel? value)
        {
            // A null model is written as a JSON null, and the method returns before any object is
            // opened.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Opens the object. Each of the four properties is then written, with no ignore or
            // default-value checks.
            writer.WriteStartObject();

            // The int is written as a JSON number under the name held in PropName_WorkstationId.
            writer.WriteNumber(PropName_WorkstationId, value.WorkstationId);
            // Both strings are written as JSON string values under the shared Code and Description
            // names.
            writer.WriteString(PropName_Code, value.Code);
            writer.WriteString(PropName_Description, value.Description);
            // The name goes out first, and the array handler then supplies the value, possibly
            // null, for that name.
            writer.WritePropertyName(PropName_Mappings);
            EntityMappingDataViewModelArraySerializeHandler(writer, value.Mappings);

            // Balances the WriteStartObject call above.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.AmountType> AmountType
        {
            // Resolves the type info once through Options and keeps it in _AmountType. The enum
            // properties below follow this same caching pattern.
            get => _AmountType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.AmountType>)Options.GetTypeInfo(typeof(global::Telvevan.Common.Enums.AmountType));
        }

        /// <summary>
        /// Supplies the type info for the AmountType enum. An enum is a single value rather than an
        /// object, so a value info is built around a converter and there is no property list.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.AmountType> Create_AmountType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options hold a converter for AmountType, for example one that writes names,
            // that converter's type info is used and the default below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Telvevan.Common.Enums.AmountType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.AmountType>? jsonTypeInfo))
            {
                // Falls back to the library's enum converter for AmountType, taken from the
                // options. By default it reads and writes the underlying numeric value.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::Telvevan.Common.Enums.AmountType>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::Telvevan.Common.Enums.AmountType>(options));
            }

            // Tags the result with this context whichever branch produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.AmountValueType> AmountValueType
        {
            // Caches AmountValueType's type info after the first lookup through Options.
            get => _AmountValueType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.AmountValueType>)Options.GetTypeInfo(typeof(global::Telvevan.Common.Enums.AmountValueType));
        }

        /// <summary>
        /// Builds the value info for AmountValueType in the same way as for AmountType.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.AmountValueType> Create_AmountValueType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter supplied at run time for AmountValueType takes priority over the default
            // enum handling.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Telvevan.Common.Enums.AmountValueType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.AmountValueType>? jsonTypeInfo))
            {
                // Without such a converter, the value info wraps the library's enum converter for
                // this type.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::Telvevan.Common.Enums.AmountValueType>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::Telvevan.Common.Enums.AmountValueType>(options));
            }

            // Records this context as the source of the returned type info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.SignType> SignType
        {
            // Stores SignType's type info on first access and returns the stored copy afterwards.
            get => _SignType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.SignType>)Options.GetTypeInfo(typeof(global::Telvevan.Common.Enums.SignType));
        }

        /// <summary>
        /// Produces SignType's value info: a runtime converter wins, otherwise the enum converter
        /// is used.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.SignType> Create_SignType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Asks the options for a converter for SignType and takes it if one is present.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Telvevan.Common.Enums.SignType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Common.Enums.SignType>? jsonTypeInfo))
            {
                // Uses the library's enum converter when the options supplied none.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::Telvevan.Common.Enums.SignType>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::Telvevan.Common.Enums.SignType>(options));
            }

            // Tags the info with this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Device.Enums.DeviceType> DeviceType
        {
            // Caches the type info for the DeviceType enum, which comes from a separate enum
            // namespace.
            get => _DeviceType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Device.Enums.DeviceType>)Options.GetTypeInfo(typeof(global::Telvevan.Device.Enums.DeviceType));
        }

        /// <summary>
        /// Creates DeviceType's value info with the same converter precedence as the other enums.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Device.Enums.DeviceType> Create_DeviceType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter for DeviceType registered in the options replaces the default.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Telvevan.Device.Enums.DeviceType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Device.Enums.DeviceType>? jsonTypeInfo))
            {
                // Otherwise DeviceType goes through the library's enum converter.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::Telvevan.Device.Enums.DeviceType>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::Telvevan.Device.Enums.DeviceType>(options));
            }

            // Tags the info with this context, as on every path.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType> EntityConfigurationParameterValueType
        {
            // Caches the type info for EntityConfigurationParameterValueType after its first
            // resolution through Options.
            get => _EntityConfigurationParameterValueType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType>)Options.GetTypeInfo(typeof(global::Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType));
        }

        /// <summary>
        /// Builds the value info for EntityConfigurationParameterValueType, which is handled as a
        /// plain enum here.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType> Create_EntityConfigurationParameterValueType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter supplied at run time for this type, if registered, is used instead.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType>? jsonTypeInfo))
            {
                // The fallback is the enum converter for this type, taken from the options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::Telvevan.Entity.Configuration.DTO.EntityConfigurationParameterValueType>(options));
            }

            // Marks the info as originating from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType> EntityMappingSubType
        {
            // Caches EntityMappingSubType's type info. The nullable form of the same enum has a
            // separate property and field below.
            get => _EntityMappingSubType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType>)Options.GetTypeInfo(typeof(global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType));
        }

        /// <summary>
        /// Creates the value info for the non-nullable EntityMappingSubType.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType> Create_EntityMappingSubType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter for EntityMappingSubType from the options takes precedence.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType>? jsonTypeInfo))
            {
                // Otherwise the library's enum converter for EntityMappingSubType is used.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType>(options));
            }

            // Tags the info with this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType?> NullableEntityMappingSubType
        {
            // Caches the type info for EntityMappingSubType?, which is a distinct type from the
            // plain enum and so has its own field.
            get => _NullableEntityMappingSubType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType?>)Options.GetTypeInfo(typeof(global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType?));
        }

        /// <summary>
        /// Builds the value info for the nullable enum. A runtime converter registered for
        /// EntityMappingSubType? wins. Otherwise a nullable wrapper is used around the converter
        /// for the underlying enum.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType?> Create_NullableEntityMappingSubType(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Checks the options for a converter registered for the nullable type itself.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType?>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType?>? jsonTypeInfo))
            {
                // GetNullableConverter wraps the converter for the non-nullable enum. A JSON null
                // then maps to a null value, and any other token is passed on to the enum
                // converter.
                global::System.Text.Json.Serialization.JsonConverter converter = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetNullableConverter<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType>(options);
                // Wraps that nullable converter in a value info for EntityMappingSubType?.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingSubType?>(options, converter);
            }

            // Applies the same originating-resolver tag as the non-nullable path.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingType> EntityMappingType
        {
            // Caches EntityMappingType's type info on first access through Options, following the
            // same pattern as the other enum properties.
            get => _EntityMappingType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Telvevan.Entity.Mappings.Enums.EntityMappingType>)Options.GetTypeInfo(typeof(global::Telvevan.Entity.Mappings.Enums.EntityMappingType));
        }
    }
}
