/*
 * Supplies System.Text.Json source-generation metadata and fast-path writers for two view models
 * inside a partial serializer context. For RegistryDataViewModel it builds the eleven property
 * descriptors and a handler that writes the object's fields in one fixed order, passing the
 * address and contact arrays to their own array handlers. For RequestDevicePairParamsViewModel it
 * exposes a cached type-info property, a factory that either defers to a runtime custom converter
 * or builds object metadata, and the four property descriptors that factory loads lazily. The
 * options passed to the factory flow into the property initializer, and every type info the
 * factory returns is tagged with this context as its originating resolver.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZalsaTro.Shared.ViewModels
{
	public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext, IJsonTypeInfoResolver
	{
		/// <summary>
		/// Builds the property descriptors for RegistryDataViewModel in declaration order. The
		/// nullability settings at the end refer to entries by array index, so inserting or
		/// reordering an entry moves indices 7 and 8 away from Addresses and Contacts. Each
		/// descriptor pairs a getter and setter that take the instance as object and cast it to the
		/// view model. It also carries a factory that looks the property up by name through
		/// reflection only when attribute data is requested.
		/// </summary>
		private static JsonPropertyInfo[] RegistryDataViewModelPropInit(JsonSerializerOptions options)
		{
			// The eleven slots are RegistryId (0), the five strings BusinessName through
			// FiscalCode (1 to 5), LegalStatus (6), Addresses (7), Contacts (8), RegistryTypeId
			// (9) and CitizenshipNationId (10). Converter, IgnoreCondition and NumberHandling are
			// left null in every entry, so each property falls back to what the options resolve
			// for its declared type.
			JsonPropertyInfo[] properties = new JsonPropertyInfo[11]
			{
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<long?>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).RegistryId,
					Setter = delegate(object obj, long? value)
					{
						((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).RegistryId = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "RegistryId",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel).GetProperty("RegistryId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(long?), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).BusinessName,
					Setter = delegate(object obj, string value)
					{
						((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).BusinessName = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "BusinessName",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel).GetProperty("BusinessName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).FirstName,
					Setter = delegate(object obj, string value)
					{
						((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).FirstName = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "FirstName",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel).GetProperty("FirstName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).LastName,
					Setter = delegate(object obj, string value)
					{
						((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).LastName = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "LastName",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel).GetProperty("LastName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).VatNumber,
					Setter = delegate(object obj, string value)
					{
						((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).VatNumber = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "VatNumber",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel).GetProperty("VatNumber", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).FiscalCode,
					Setter = delegate(object obj, string value)
					{
						((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).FiscalCode = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "FiscalCode",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel).GetProperty("FiscalCode", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::Telvevan.MVVM.Enums.LegalStatusType>
				{
					// LegalStatus is a non-nullable enum, so its setter always receives a
					// LegalStatusType value. Reading a JSON null for it fails rather than storing
					// a default, unlike the nullable id fields.
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).LegalStatus,
					Setter = delegate(object obj, global::Telvevan.MVVM.Enums.LegalStatusType value)
					{
						((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).LegalStatus = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "LegalStatus",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel).GetProperty("LegalStatus", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::Telvevan.MVVM.Enums.LegalStatusType), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel[]>
				{
					// Addresses is typed as an array of RegistryAddressDataViewModel. The getter
					// hands back the view model's own array instance, and the setter replaces it
					// with the array the reader produced.
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).Addresses,
					Setter = delegate(object obj, global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel[] value)
					{
						((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).Addresses = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "Addresses",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel).GetProperty("Addresses", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZalsaTro.Shared.ViewModels.RegistryAddressDataViewModel[]), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel[]>
				{
					// Contacts mirrors Addresses with RegistryContactDataViewModel elements. It is
					// the second of the two entries flagged non-nullable after the array is built.
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).Contacts,
					Setter = delegate(object obj, global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel[] value)
					{
						((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).Contacts = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "Contacts",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel).GetProperty("Contacts", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZalsaTro.Shared.ViewModels.RegistryContactDataViewModel[]), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int?>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).RegistryTypeId,
					Setter = delegate(object obj, int? value)
					{
						((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).RegistryTypeId = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "RegistryTypeId",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel).GetProperty("RegistryTypeId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int?), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<int?>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).CitizenshipNationId,
					Setter = delegate(object obj, int? value)
					{
						((global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel)obj).CitizenshipNationId = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "CitizenshipNationId",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel).GetProperty("CitizenshipNationId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int?), global::System.Array.Empty<global::System.Type>(), null)
				})
			};
			// Addresses (index 7) and Contacts (index 8) are marked non-nullable for both reading
			// and writing, while the string properties keep the default nullable flags. When the
			// options respect nullable annotations, a null read into or written from these two
			// arrays is rejected instead of being passed through.
			properties[7].IsGetNullable = false;
			properties[7].IsSetNullable = false;
			properties[8].IsGetNullable = false;
			properties[8].IsSetNullable = false;
			// The array order also sets the order in which the metadata-driven path lists the
			// properties, matching the order of the fast-path writer below.
			return properties;
		}

		/// <summary>
		/// Fast-path writer for a RegistryDataViewModel that skips the per-property metadata and
		/// emits all eleven properties unconditionally, in the same order as the descriptor array.
		/// For example, take RegistryId = 5 with every string and nullable int set to null. The
		/// output then contains all eleven names, with 5 for the id and null for each of those
		/// fields, while the array handlers decide what Addresses and Contacts become.
		/// </summary>
		private void RegistryDataViewModelSerializeHandler(Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.RegistryDataViewModel? value)
		{
			// A null instance becomes a JSON null literal rather than an empty object. The early
			// return keeps the writer from opening an object it would never close.
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			writer.WriteStartObject();
			// The nullable id goes through JsonSerializer with the context's NullableInt64 type
			// info, so a missing id is written as null and a present one as a plain number.
			writer.WritePropertyName(PropName_RegistryId);
			JsonSerializer.Serialize(writer, value.RegistryId, NullableInt64);
			// WriteString writes the property name together with its value, and a null string
			// becomes a JSON null. As a result, none of these five string properties is ever left
			// out of the object.
			writer.WriteString(PropName_BusinessName, value.BusinessName);
			writer.WriteString(PropName_FirstName, value.FirstName);
			writer.WriteString(PropName_LastName, value.LastName);
			writer.WriteString(PropName_VatNumber, value.VatNumber);
			writer.WriteString(PropName_FiscalCode, value.FiscalCode);
			// The enum is serialized through the LegalStatusType type info, so its JSON form
			// follows whatever converter that metadata carries.
			writer.WritePropertyName(PropName_LegalStatus);
			JsonSerializer.Serialize(writer, value.LegalStatus, LegalStatusType);
			writer.WritePropertyName(PropName_Addresses);
			// The property name is written first and the array handler then writes only the value,
			// which keeps each name/value pair balanced. Contacts uses the same split on the next
			// two lines.
			RegistryAddressDataViewModelArraySerializeHandler(writer, value.Addresses);
			writer.WritePropertyName(PropName_Contacts);
			RegistryContactDataViewModelArraySerializeHandler(writer, value.Contacts);
			writer.WritePropertyName(PropName_RegistryTypeId);
			// RegistryTypeId and CitizenshipNationId share the NullableInt32 type info, so each is
			// written as a number or null.
			JsonSerializer.Serialize(writer, value.RegistryTypeId, NullableInt32);
			writer.WritePropertyName(PropName_CitizenshipNationId);
			JsonSerializer.Serialize(writer, value.CitizenshipNationId, NullableInt32);
			// Closes the object opened after the null check. Every path past that check reaches
			// this line, so the writer's depth returns to where it started.
			writer.WriteEndObject();
		}

		/// <summary>
		/// Type info for RequestDevicePairParamsViewModel, fetched once through Options.GetTypeInfo
		/// and then cached in the backing field; later reads return the cached instance. Going
		/// through the options rather than calling the factory directly lets the options' resolver
		/// chain decide which metadata comes back.
		/// </summary>
		public JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel> RequestDevicePairParamsViewModel => _RequestDevicePairParamsViewModel ?? (_RequestDevicePairParamsViewModel = (JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel)));

		/// <summary>
		/// Factory for the RequestDevicePairParamsViewModel metadata, run against the options being
		/// configured. The result is either converter-backed or object metadata with lazy property
		/// descriptors.
		/// </summary>
		private JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel> Create_RequestDevicePairParamsViewModel(JsonSerializerOptions options)
		{
			// If the options carry a custom converter for this type, the helper yields type info
			// built around that converter, and the object-metadata block below is skipped
			// entirely.
			if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel>(options, out JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel> jsonTypeInfo))
			{
				// The property initializer ignores its context argument and captures the options
				// given to this factory. The descriptors are therefore built lazily, and against
				// those same options.
				JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel> info = new JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel>
				{
					// Instances come from the parameterless constructor and are filled through
					// property setters. Because there is no constructor-parameter metadata,
					// deserialization relies entirely on the setters in the property initializer.
					ObjectCreator = () => new global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel(),
					ObjectWithParameterizedConstructorCreator = null,
					PropertyMetadataInitializer = (JsonSerializerContext _) => RequestDevicePairParamsViewModelPropInit(options),
					ConstructorParameterMetadataInitializer = null,
					ConstructorAttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
					SerializeHandler = RequestDevicePairParamsViewModelSerializeHandler
				};
				// Combines the creator, the lazy property initializer and the fast-path handler
				// into one typed metadata object for these options.
				jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel>(options, info);
				// No type-level number handling is set, which leaves it to the options and to each
				// property's own setting.
				jsonTypeInfo.NumberHandling = null;
			}
			// Runs for both the converter branch and the metadata branch, so whichever type info
			// is returned records this context as the resolver that produced it.
			jsonTypeInfo.OriginatingResolver = this;
			return jsonTypeInfo;
		}

		/// <summary>
		/// Builds the four string descriptors for RequestDevicePairParamsViewModel in the order
		/// SubscriptionCode, MacAddress, MachineName, IpAddress. The nullability settings below
		/// address them by these indices, so the order must stay in step with them.
		/// </summary>
		private static JsonPropertyInfo[] RequestDevicePairParamsViewModelPropInit(JsonSerializerOptions options)
		{
			// Each getter and setter casts the instance it receives to
			// RequestDevicePairParamsViewModel. These descriptors therefore work only with objects
			// of that type, and any other object fails the cast.
			JsonPropertyInfo[] properties = new JsonPropertyInfo[4]
			{
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel)obj).SubscriptionCode,
					Setter = delegate(object obj, string value)
					{
						((global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel)obj).SubscriptionCode = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "SubscriptionCode",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel).GetProperty("SubscriptionCode", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel)obj).MacAddress,
					Setter = delegate(object obj, string value)
					{
						((global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel)obj).MacAddress = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "MacAddress",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel).GetProperty("MacAddress", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel)obj).MachineName,
					Setter = delegate(object obj, string value)
					{
						((global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel)obj).MachineName = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "MachineName",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel).GetProperty("MachineName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				}),
				JsonMetadataServices.CreatePropertyInfo(options, new JsonPropertyInfoValues<string>
				{
					IsProperty = true,
					IsPublic = true,
					IsVirtual = false,
					DeclaringType = typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel),
					Converter = null,
					Getter = (object obj) => ((global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel)obj).IpAddress,
					Setter = delegate(object obj, string value)
					{
						((global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel)obj).IpAddress = value;
					},
					IgnoreCondition = null,
					HasJsonInclude = false,
					IsExtensionData = false,
					NumberHandling = null,
					PropertyName = "IpAddress",
					JsonPropertyName = null,
					AttributeProviderFactory = () => typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel).GetProperty("IpAddress", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null)
				})
			};
			// All four strings are marked non-nullable for both reading and writing, unlike the
			// strings of RegistryDataViewModel. When the options respect nullable annotations, a
			// null in any of them fails serialization or deserialization instead of being written
			// or stored.
			properties[0].IsGetNullable = false;
			properties[0].IsSetNullable = false;
			properties[1].IsGetNullable = false;
			properties[1].IsSetNullable = false;
			properties[2].IsGetNullable = false;
			properties[2].IsSetNullable = false;
			properties[3].IsGetNullable = false;
			properties[3].IsSetNullable = false;
			// The array goes back to the lazy property initializer set up in the factory, once for
			// the options that initializer captured.
			return properties;
		}
	}
}
