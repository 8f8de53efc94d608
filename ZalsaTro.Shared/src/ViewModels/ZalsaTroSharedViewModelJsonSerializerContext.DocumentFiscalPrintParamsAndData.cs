/*
 * Supplies the System.Text.Json contract for three fiscal-print view models: the begin parameters,
 * the completion parameters and the print data. Each type gets a Create_ method that builds its
 * JsonTypeInfo from three parts: a parameterless object creator, a PropInit method that builds the
 * property list, and a SerializeHandler that writes the object directly. The public typed
 * properties cache what Options.GetTypeInfo returns for their type, and the handlers reuse the
 * PropName_ fields and the NullableDateTime contract of the same context. Warnings about obsolete
 * members are turned off for the whole file.
 */
#pragma warning disable CS0618

namespace ZalsaTro.Shared.ViewModels
{
	using Telvevan.MVVM.ViewModels;
	using System;
	using System.Text.Json;
	using System.Text.Json.Serialization;
	using System.Text.Json.Serialization.Metadata;

	public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext, IJsonTypeInfoResolver
	{
		/// <summary>
		/// Builds the contract for DocumentFiscalPrintBeginParamsViewModel. If the options already
		/// have a runtime converter for this type, that converter's JsonTypeInfo is used and none
		/// of the metadata below is built. Either way the result is stamped with this context as
		/// its originating resolver.
		/// </summary>
		private JsonTypeInfo<DocumentFiscalPrintBeginParamsViewModel> Create_DocumentFiscalPrintBeginParamsViewModel(JsonSerializerOptions options)
		{
			// TryGetTypeInfoForRuntimeCustomConverter returns true when the options carry a
			// converter for this type, and that converter then takes precedence over the object
			// metadata.
			if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel> jsonTypeInfo))
			{
				JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel> objectInfo = new JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel>
				{
					// Deserialization needs a public or non-public parameterless constructor,
					// because no parameterized creator is given.
					ObjectCreator = () => new global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => DocumentFiscalPrintBeginParamsViewModelPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = () => typeof(DocumentFiscalPrintBeginParamsViewModel).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Type.EmptyTypes, modifiers: null),
					SerializeHandler = DocumentFiscalPrintBeginParamsViewModelSerializeHandler
				};

				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel>(options, objectInfo);
				// A null value leaves number handling to whatever the options specify, so the
				// numeric properties follow the global setting.
				jsonTypeInfo.NumberHandling = null;
			}

			// This records that the contract came from this context, so it is tied back to this
			// resolver even when a runtime converter supplied it.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
		/// <summary>
		/// Returns metadata for exactly two properties, DocumentId as a long and
		/// FiscalPrinterDeviceId as an int, in the same order the serialize handler writes them.
		/// </summary>
		private static JsonPropertyInfo[] DocumentFiscalPrintBeginParamsViewModelPropInit(JsonSerializerOptions options)
		{
			// The array size must match the number of properties filled in below. A slot left
			// empty would hold null in the returned list.
			JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

			JsonPropertyInfoValues<long> info0 = new JsonPropertyInfoValues<long>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel),
				Converter = null,
				Getter = static (obj) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel)obj).DocumentId,
				Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel)obj).DocumentId = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "DocumentId",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel).GetProperty("DocumentId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(long), global::System.Type.EmptyTypes, modifiers: null),
			};
			// CreatePropertyInfo applies the options, such as the naming policy and the
			// converters, to these raw values.
			properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

			JsonPropertyInfoValues<int> info1 = new JsonPropertyInfoValues<int>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel),
				Converter = null,
				Getter = static (obj) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel)obj).FiscalPrinterDeviceId,
				Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel)obj).FiscalPrinterDeviceId = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "FiscalPrinterDeviceId",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel).GetProperty("FiscalPrinterDeviceId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(int), global::System.Type.EmptyTypes, modifiers: null),
			};
			properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

			return properties;
		}
		/// <summary>
		/// Writes a begin-params object in a fixed order. For example, DocumentId 42 and
		/// FiscalPrinterDeviceId 3 produce an object whose first member holds 42 and whose second
		/// holds 3.
		/// </summary>
		private void DocumentFiscalPrintBeginParamsViewModelSerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel value)
		{
			// A null reference becomes a JSON null literal instead of an empty object, and the
			// method then returns early.
			if (value is null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			// The names come from the PropName_ fields, not from the metadata above, so a renamed
			// property has to be changed in both places.
			writer.WriteNumber(PropName_DocumentId, value.DocumentId);
			writer.WriteNumber(PropName_FiscalPrinterDeviceId, value.FiscalPrinterDeviceId);
			writer.WriteEndObject();
		}

		/// <summary>
		/// Defines the source generated JSON serialization contract metadata for a given type.
		/// </summary>
		public JsonTypeInfo<DocumentFiscalPrintCompleteParamsViewModel> DocumentFiscalPrintCompleteParamsViewModel
		{
			// The ??= caches the first result, so later reads skip the options lookup. The cast
			// expects GetTypeInfo to return the typed info for this exact type.
			get => _DocumentFiscalPrintCompleteParamsViewModel ??= (JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel));
		}

		/// <summary>
		/// Builds the contract for DocumentFiscalPrintCompleteParamsViewModel the same way as the
		/// begin params. A runtime converter in the options wins, and otherwise a parameterless
		/// creator, a lazy property list and a direct writer are combined.
		/// </summary>
		private JsonTypeInfo<DocumentFiscalPrintCompleteParamsViewModel> Create_DocumentFiscalPrintCompleteParamsViewModel(JsonSerializerOptions options)
		{
			if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel> jsonTypeInfo))
			{
				JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel> objectInfo = new JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel>
				{
					ObjectCreator = () => new global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => DocumentFiscalPrintCompleteParamsViewModelPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = () => typeof(DocumentFiscalPrintCompleteParamsViewModel).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Type.EmptyTypes, modifiers: null),
					SerializeHandler = DocumentFiscalPrintCompleteParamsViewModelSerializeHandler
				};

				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel>(options, objectInfo);
				jsonTypeInfo.NumberHandling = null;
			}

			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
		private static JsonPropertyInfo[] DocumentFiscalPrintCompleteParamsViewModelPropInit(JsonSerializerOptions options)
		{
			// Six slots are needed, for DocumentId, FiscalPrinterDeviceId, IsSuccess,
			// PrintDateTime, PrintNumber and Error, and the indexes 0 to 5 below fill them in that
			// order.
			JsonPropertyInfo[] properties = new JsonPropertyInfo[6];

			JsonPropertyInfoValues<long> info0 = new JsonPropertyInfoValues<long>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel),
				Converter = null,
				Getter = static (obj) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).DocumentId,
				Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).DocumentId = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "DocumentId",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel).GetProperty("DocumentId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(long), global::System.Type.EmptyTypes, modifiers: null),
			};
			properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

			JsonPropertyInfoValues<int> info1 = new JsonPropertyInfoValues<int>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel),
				Converter = null,
				Getter = static (obj) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).FiscalPrinterDeviceId,
				Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).FiscalPrinterDeviceId = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "FiscalPrinterDeviceId",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel).GetProperty("FiscalPrinterDeviceId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(int), global::System.Type.EmptyTypes, modifiers: null),
			};
			properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

			JsonPropertyInfoValues<bool> info2 = new JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel),
				Converter = null,
				Getter = static (obj) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).IsSuccess,
				Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).IsSuccess = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "IsSuccess",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel).GetProperty("IsSuccess", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(bool), global::System.Type.EmptyTypes, modifiers: null),
			};
			properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

			// PrintDateTime is nullable here, unlike the non-nullable DateTime on the print data
			// model, so a completion without a print time can round-trip as null.
			JsonPropertyInfoValues<global::System.DateTime?> info3 = new JsonPropertyInfoValues<global::System.DateTime?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel),
				Converter = null,
				Getter = static (obj) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).PrintDateTime,
				Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).PrintDateTime = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "PrintDateTime",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel).GetProperty("PrintDateTime", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(global::System.DateTime?), global::System.Type.EmptyTypes, modifiers: null),
			};
			properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

			// PrintNumber and Error are strings that are not marked non-nullable, so they accept
			// and produce JSON null.
			JsonPropertyInfoValues<string> info4 = new JsonPropertyInfoValues<string>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel),
				Converter = null,
				Getter = static (obj) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).PrintNumber,
				Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).PrintNumber = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "PrintNumber",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel).GetProperty("PrintNumber", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
			};
			properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

			JsonPropertyInfoValues<string> info5 = new JsonPropertyInfoValues<string>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel),
				Converter = null,
				Getter = static (obj) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).Error,
				Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel)obj).Error = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Error",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel).GetProperty("Error", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
			};
			properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

			return properties;
		}
		/// <summary>
		/// Writes the completion object with its six members in the order of the property list.
		/// Null values are written as JSON null, not skipped.
		/// </summary>
		private void DocumentFiscalPrintCompleteParamsViewModelSerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel value)
		{
			if (value is null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			writer.WriteNumber(PropName_DocumentId, value.DocumentId);
			writer.WriteNumber(PropName_FiscalPrinterDeviceId, value.FiscalPrinterDeviceId);
			writer.WriteBoolean(PropName_IsSuccess, value.IsSuccess);
			// The name is written on its own because the nullable date has no direct writer
			// overload. The value is then written through the NullableDateTime contract, so a null
			// PrintDateTime comes out as null.
			writer.WritePropertyName(PropName_PrintDateTime);
			// Serializing through the shared contract keeps the date format the same as it is
			// everywhere else the context writes a nullable DateTime.
			JsonSerializer.Serialize(writer, value.PrintDateTime, NullableDateTime);
			// If PrintNumber or Error is null, WriteString writes a JSON null literal rather than
			// an empty string.
			writer.WriteString(PropName_PrintNumber, value.PrintNumber);
			writer.WriteString(PropName_Error, value.Error);
			writer.WriteEndObject();
		}

		/// <summary>
		/// Defines the source generated JSON serialization contract metadata for a given type.
		/// </summary>
		public JsonTypeInfo<DocumentFiscalPrintDataViewModel> DocumentFiscalPrintDataViewModel
		{
			// This caches the data view model's contract in the same way as the completion params
			// property, doing the lookup on first read and reusing the stored instance afterwards.
			get => _DocumentFiscalPrintDataViewModel ??= (JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel));
		}

		private JsonTypeInfo<DocumentFiscalPrintDataViewModel> Create_DocumentFiscalPrintDataViewModel(JsonSerializerOptions options)
		{
			if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel> jsonTypeInfo))
			{
				JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel> objectInfo = new JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel>
				{
					ObjectCreator = () => new global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = _ => DocumentFiscalPrintDataViewModelPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = () => typeof(DocumentFiscalPrintDataViewModel).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Type.EmptyTypes, modifiers: null),
					SerializeHandler = DocumentFiscalPrintDataViewModelSerializeHandler
				};

				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel>(options, objectInfo);
				jsonTypeInfo.NumberHandling = null;
			}

			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}
		/// <summary>
		/// Returns three properties: PrintDateTime as a DateTime, PrintNumber as a string and
		/// IsVoid as a bool.
		/// </summary>
		private static JsonPropertyInfo[] DocumentFiscalPrintDataViewModelPropInit(JsonSerializerOptions options)
		{
			JsonPropertyInfo[] properties = new JsonPropertyInfo[3];

			// This DateTime is not nullable, so a missing value reads as the type's default and is
			// never written as null.
			JsonPropertyInfoValues<global::System.DateTime> info0 = new JsonPropertyInfoValues<global::System.DateTime>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel),
				Converter = null,
				Getter = static (obj) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel)obj).PrintDateTime,
				Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel)obj).PrintDateTime = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "PrintDateTime",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel).GetProperty("PrintDateTime", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(global::System.DateTime), global::System.Type.EmptyTypes, modifiers: null),
			};
			properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

			JsonPropertyInfoValues<string> info1 = new JsonPropertyInfoValues<string>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel),
				Converter = null,
				Getter = static (obj) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel)obj).PrintNumber,
				Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel)obj).PrintNumber = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "PrintNumber",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel).GetProperty("PrintNumber", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
			};
			// PrintNumber is the only property in this file that has its nullability flags changed
			// after it is created.
			properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
			// Marking the getter and setter as non-nullable means a null PrintNumber is rejected
			// on write and on read, but only when the options ask the serializer to respect
			// nullable annotations. Otherwise the flags have no effect.
			properties[1].IsGetNullable = false;
			properties[1].IsSetNullable = false;

			JsonPropertyInfoValues<bool> info2 = new JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel),
				Converter = null,
				Getter = static (obj) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel)obj).IsVoid,
				Setter = static (obj, value) => ((global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel)obj).IsVoid = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "IsVoid",
				JsonPropertyName = null,
				AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel).GetProperty("IsVoid", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(bool), global::System.Type.EmptyTypes, modifiers: null),
			};
			properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

			return properties;
		}
		private void DocumentFiscalPrintDataViewModelSerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintDataViewModel value)
		{
			if (value is null)
			{
				writer.WriteNullValue();
				return;
			}

			writer.WriteStartObject();
			// The non-nullable DateTime overload writes the value as an ISO 8601 string.
			writer.WriteString(PropName_PrintDateTime, value.PrintDateTime);
			// This handler does not check for a null PrintNumber, so a null value is written as
			// JSON null even though the metadata marks the property as non-nullable.
			writer.WriteString(PropName_PrintNumber, value.PrintNumber);
			// IsVoid always writes true or false, so it never drops out of the output.
			writer.WriteBoolean(PropName_IsVoid, value.IsVoid);
			writer.WriteEndObject();
		}
	}
}
