/*
 * Turns a DocumentDataViewModel into JSON and provides the serialization metadata for
 * DocumentDetailAmountVariationDataViewModel, inside a partial JsonSerializerContext. The document
 * handler writes a fixed sequence of properties. It passes nested view models and arrays to
 * sibling handlers in this context, and other typed values to the context's JsonTypeInfo members.
 * The detail amount variation metadata is built by its Create method and cached by the public
 * property. Its SerializeHandler points back into the same set of handlers.
 */
namespace ZalsaTro.Shared.ViewModels
{
    using global::Telvevan.Common.Enums;
    using global::Telvevan.MVVM.ViewModels;
    using global::Telvevan.MVVM.Enums;
    using global::System;
    using global::System.Buffers;
    using global::System.Collections.Generic;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class ZalsaTroSharedViewModelJsonSerializerContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes one document straight to the writer, without reflection; property order in the
        /// output follows the order of the calls below.
        /// </summary>
        private void DocumentDataViewModelSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZalsaTro.Shared.ViewModels.DocumentDataViewModel? value)
        {
            // A null document becomes the JSON literal null instead of an object, so a caller can
            // pass an absent value and still get valid JSON.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Every property below is written unconditionally, so null members are emitted
            // explicitly rather than omitted.
            writer.WriteStartObject();
            writer.WriteNumber(PropName_DocumentId, value.DocumentId);
            writer.WritePropertyName(PropName_Sign);
            // Sign, CycleType, Date, VoidanceDateTime and AmountType go through JsonSerializer
            // with their JsonTypeInfo, so the format is decided by the converter that metadata
            // carries rather than by a fixed writer call.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Sign, SignType);
            writer.WritePropertyName(PropName_CycleType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.CycleType, DocumentCycleType);
            writer.WritePropertyName(PropName_Date);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Date, DateOnly);
            // Utf8JsonWriter writes a DateTime as an ISO 8601 string.
            writer.WriteString(PropName_CreationDateTime, value.CreationDateTime);
            // When a string value is null, WriteString emits a JSON null for this property rather
            // than an empty string.
            writer.WriteString(PropName_Number, value.Number);
            writer.WritePropertyName(PropName_VoidanceDateTime);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.VoidanceDateTime, NullableDateTime);
            writer.WritePropertyName(PropName_AmountType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.AmountType, AmountType);
            writer.WritePropertyName(PropName_SenderRegistry);
            // The property name is written first, so the nested handler only has to emit the value
            // itself; both registries share one handler.
            RegistryDataViewModelSerializeHandler(writer, value.SenderRegistry);
            writer.WritePropertyName(PropName_ReceiverRegistry);
            RegistryDataViewModelSerializeHandler(writer, value.ReceiverRegistry);
            writer.WritePropertyName(PropName_DocumentType);
            DocumentTypeDataViewModelSerializeHandler(writer, value.DocumentType);
            writer.WriteString(PropName_Note, value.Note);
            // Amounts and the exchange rate are written as raw JSON numbers, so they are not
            // subject to options-level number handling such as quoting.
            writer.WriteNumber(PropName_NetTotalAmount, value.NetTotalAmount);
            writer.WriteNumber(PropName_VatTotalAmount, value.VatTotalAmount);
            writer.WriteNumber(PropName_GrossTotalAmount, value.GrossTotalAmount);
            writer.WriteNumber(PropName_ToPayTotalAmount, value.ToPayTotalAmount);
            writer.WriteString(PropName_CurrencyId, value.CurrencyId);
            writer.WriteNumber(PropName_CurrencyExchangeRate, value.CurrencyExchangeRate);
            writer.WritePropertyName(PropName_Details);
            // Each collection is handed to its own array handler after its name, so that handler
            // decides how the whole array, or a missing one, is written.
            DocumentDetailDataViewModelArraySerializeHandler(writer, value.Details);
            writer.WritePropertyName(PropName_Vats);
            DocumentVatDataViewModelArraySerializeHandler(writer, value.Vats);
            writer.WritePropertyName(PropName_Variations);
            DocumentAmountVariationDataViewModelArraySerializeHandler(writer, value.Variations);
            writer.WritePropertyName(PropName_PaymentModes);
            DocumentPaymentModeDataViewModelArraySerializeHandler(writer, value.PaymentModes);
            writer.WritePropertyName(PropName_Attachments);
            AttachmentDataViewModelArraySerializeHandler(writer, value.Attachments);
            writer.WritePropertyName(PropName_AdditionalAmounts);
            DocumentAdditionalAmountDataViewModelArraySerializeHandler(writer, value.AdditionalAmounts);
            writer.WritePropertyName(PropName_TransportData);
            DocumentTransportDataDataViewModelSerializeHandler(writer, value.TransportData);
            writer.WritePropertyName(PropName_Building);
            BuildingDataViewModelSerializeHandler(writer, value.Building);
            writer.WritePropertyName(PropName_Workstation);
            WorkstationDataViewModelSerializeHandler(writer, value.Workstation);
            writer.WritePropertyName(PropName_FiscalPrints);
            DocumentFiscalPrintDataViewModelArraySerializeHandler(writer, value.FiscalPrints);
            // Closes the object opened before DocumentId; skipping this would leave the writer
            // inside the object and produce invalid JSON.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel> DocumentDetailAmountVariationDataViewModel => _DocumentDetailAmountVariationDataViewModel ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel>)Options.GetTypeInfo(typeof(global::ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel));

        /// <summary>
        /// Builds the metadata that the cached property returns, either from a custom converter
        /// registered at run time or from the handlers in this context.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel> Create_DocumentDetailAmountVariationDataViewModel(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter found in the options at run time takes precedence; only when none exists
            // is object metadata built here.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel>? jsonTypeInfo))
            {
                // Instances are created with the parameterless constructor; the constructor
                // attribute provider looks that same constructor up by reflection, public or not.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => DocumentDetailAmountVariationDataViewModelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZalsaTro.Shared.ViewModels.DocumentDetailAmountVariationDataViewModel).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = DocumentDetailAmountVariationDataViewModelSerializeHandler
                };

                // Turns the collected values into a JsonTypeInfo tied to these options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null setting means the number handling of the options applies to this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Both branches record this context as the resolver that produced the metadata.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
