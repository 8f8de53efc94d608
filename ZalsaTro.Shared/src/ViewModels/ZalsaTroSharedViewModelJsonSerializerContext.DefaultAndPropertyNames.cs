/*
 * Holds a shared, ready-made JSON serialization context for the shared view models, plus a table
 * of pre-escaped JSON property names. The class derives from JsonSerializerContext and also
 * implements IJsonTypeInfoResolver, so an instance can be passed to serializer calls or set as an
 * options resolver. This part of the partial class holds only static state. It builds a template
 * options object first, then copies it into the Default context, then encodes the property names.
 * Every field here is static readonly, so each is built once when the class's static fields
 * initialize and is then shared, unchanged, by all instances and threads.
 */
namespace ZalsaTro.Shared.ViewModels
{
    public partial class ZalsaTroSharedViewModelJsonSerializerContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Template of library-default settings that the Default context below copies instead of
        /// using directly, so this instance is never bound to a context and stays a plain template.
        /// Its place above Default matters: static initializers within one file run in textual
        /// order, so this field is already non-null when Default's initializer copies it. Moving it
        /// below Default would hand null to the copy constructor. Being default settings,
        /// property-name matching under them is case-sensitive.
        /// </summary>
        private static readonly global::System.Text.Json.JsonSerializerOptions s_defaultOptions = new();

        /// <summary>
        /// The default <see cref="global::System.Text.Json.Serialization.JsonSerializerContext"/> associated with a default <see cref="global::System.Text.Json.JsonSerializerOptions"/> instance.
        /// </summary>
        public static global::ZalsaTro.Shared.ViewModels.ZalsaTroSharedViewModelJsonSerializerContext Default { get; } = new global::ZalsaTro.Shared.ViewModels.ZalsaTroSharedViewModelJsonSerializerContext(new global::System.Text.Json.JsonSerializerOptions(s_defaultOptions));

        /// <summary>
        /// Pre-escaped JSON property names, one static field per distinct key.
        /// JsonEncodedText.Encode runs once per field here, escaping the text with the default
        /// JavaScript encoder and keeping both the string and its UTF-8 bytes. A Utf8JsonWriter
        /// given one of these values can then write the name without escaping it again on every
        /// call. Every key in this list is plain ASCII letters, so its encoded form equals its
        /// text: "FileName" becomes the same 8 bytes.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FileName = global::System.Text.Json.JsonEncodedText.Encode("FileName");
        /// <summary>
        /// Encode keeps the casing exactly as given and applies no naming policy, so this value
        /// holds "StorageFilePath" with capital S, F and P. Any writer that uses the field emits
        /// that exact key.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_StorageFilePath = global::System.Text.Json.JsonEncodedText.Encode("StorageFilePath");
        /// <summary>
        /// Each field is named PropName_ followed by exactly the text it encodes, one for one down
        /// the list. Keeping that pairing when adding or renaming entries lets a maintainer find
        /// the field for a key by its name, with no field that says one key and holds another.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BuildingId = global::System.Text.Json.JsonEncodedText.Encode("BuildingId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Code = global::System.Text.Json.JsonEncodedText.Encode("Code");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Description = global::System.Text.Json.JsonEncodedText.Encode("Description");
        /// <summary>
        /// The encoded value covers only the key. Whether the value written after "Mappings" is an
        /// array, an object or a scalar is decided by whatever writes it, not by this field.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Mappings = global::System.Text.Json.JsonEncodedText.Encode("Mappings");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DeviceId = global::System.Text.Json.JsonEncodedText.Encode("DeviceId");
        /// <summary>
        /// Short keys such as "Type" and "SubType" are whole, separate values. The encoded bytes
        /// stand for the full key, so "Type" is never matched as part of "SubType" or "ValueType".
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Type = global::System.Text.Json.JsonEncodedText.Encode("Type");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SubType = global::System.Text.Json.JsonEncodedText.Encode("SubType");
        /// <summary>
        /// The casing is "IpAddress", not "IPAddress". Under the case-sensitive matching of the
        /// default settings copied into Default, those two spellings count as different keys.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IpAddress = global::System.Text.Json.JsonEncodedText.Encode("IpAddress");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MacAddress = global::System.Text.Json.JsonEncodedText.Encode("MacAddress");
        /// <summary>
        /// For an ASCII key the encoded byte count equals the character count:
        /// "ConfigurationValues" is 19 characters and so 19 UTF-8 bytes.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ConfigurationValues = global::System.Text.Json.JsonEncodedText.Encode("ConfigurationValues");
        /// <summary>
        /// This is the longest key in the list. "DocumentAdditionalAmountConfigurationId" is 39
        /// characters, so 39 encoded bytes. Written as a property name with its two quotes and the
        /// colon, it takes 42 bytes.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DocumentAdditionalAmountConfigurationId = global::System.Text.Json.JsonEncodedText.Encode("DocumentAdditionalAmountConfigurationId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Order = global::System.Text.Json.JsonEncodedText.Encode("Order");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VatCode = global::System.Text.Json.JsonEncodedText.Encode("VatCode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TaxableAmountRef = global::System.Text.Json.JsonEncodedText.Encode("TaxableAmountRef");
        /// <summary>
        /// Encoding happens when the static fields initialize, whether or not any payload later
        /// uses a given key. Each entry therefore costs one encode and its bytes for the life of
        /// the process.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GeneratedTaxableAmount = global::System.Text.Json.JsonEncodedText.Encode("GeneratedTaxableAmount");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GeneratedVatAmount = global::System.Text.Json.JsonEncodedText.Encode("GeneratedVatAmount");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsChargedToCustomer = global::System.Text.Json.JsonEncodedText.Encode("IsChargedToCustomer");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TargetAmountType = global::System.Text.Json.JsonEncodedText.Encode("TargetAmountType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AdditionalAmountValue = global::System.Text.Json.JsonEncodedText.Encode("AdditionalAmountValue");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AdditionalAmountIdsToExclude = global::System.Text.Json.JsonEncodedText.Encode("AdditionalAmountIdsToExclude");
        /// <summary>
        /// "Id" is the shortest key, at 2 bytes. Because these values are readonly and immutable,
        /// many threads can read this and every other field at once without locking.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Id = global::System.Text.Json.JsonEncodedText.Encode("Id");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Sign = global::System.Text.Json.JsonEncodedText.Encode("Sign");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueType = global::System.Text.Json.JsonEncodedText.Encode("ValueType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Percentage = global::System.Text.Json.JsonEncodedText.Encode("Percentage");
        /// <summary>
        /// "Amount", "AmountType" and the longer amount keys further down are all distinct values.
        /// Matching is on the whole key, so "Amount" does not stand in for "AmountType".
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Amount = global::System.Text.Json.JsonEncodedText.Encode("Amount");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_NetAmountRef = global::System.Text.Json.JsonEncodedText.Encode("NetAmountRef");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GrossAmountRef = global::System.Text.Json.JsonEncodedText.Encode("GrossAmountRef");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_NetComputedAmount = global::System.Text.Json.JsonEncodedText.Encode("NetComputedAmount");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GrossComputedAmount = global::System.Text.Json.JsonEncodedText.Encode("GrossComputedAmount");
        /// <summary>
        /// "DocumentId", "DocumentType" and "DocumentTypeId" appear as three separate entries. A
        /// change to one of these texts leaves the other two as they are.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DocumentId = global::System.Text.Json.JsonEncodedText.Encode("DocumentId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CycleType = global::System.Text.Json.JsonEncodedText.Encode("CycleType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Date = global::System.Text.Json.JsonEncodedText.Encode("Date");
        /// <summary>
        /// Only the key is encoded here. How date-time values after keys such as "CreationDateTime"
        /// or "VoidanceDateTime" are formatted is set by options and converters, not by this field.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CreationDateTime = global::System.Text.Json.JsonEncodedText.Encode("CreationDateTime");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Number = global::System.Text.Json.JsonEncodedText.Encode("Number");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VoidanceDateTime = global::System.Text.Json.JsonEncodedText.Encode("VoidanceDateTime");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AmountType = global::System.Text.Json.JsonEncodedText.Encode("AmountType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SenderRegistry = global::System.Text.Json.JsonEncodedText.Encode("SenderRegistry");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ReceiverRegistry = global::System.Text.Json.JsonEncodedText.Encode("ReceiverRegistry");
        /// <summary>
        /// No text appears twice in this list, so a key shared by several view models maps to a
        /// single field. A new key needs a fresh PropName_ identifier: declaring a second field
        /// with an existing name fails to compile, in this part or any other part of the partial
        /// class.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DocumentType = global::System.Text.Json.JsonEncodedText.Encode("DocumentType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Note = global::System.Text.Json.JsonEncodedText.Encode("Note");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_NetTotalAmount = global::System.Text.Json.JsonEncodedText.Encode("NetTotalAmount");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VatTotalAmount = global::System.Text.Json.JsonEncodedText.Encode("VatTotalAmount");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GrossTotalAmount = global::System.Text.Json.JsonEncodedText.Encode("GrossTotalAmount");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ToPayTotalAmount = global::System.Text.Json.JsonEncodedText.Encode("ToPayTotalAmount");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CurrencyId = global::System.Text.Json.JsonEncodedText.Encode("CurrencyId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CurrencyExchangeRate = global::System.Text.Json.JsonEncodedText.Encode("CurrencyExchangeRate");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Details = global::System.Text.Json.JsonEncodedText.Encode("Details");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Vats = global::System.Text.Json.JsonEncodedText.Encode("Vats");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Variations = global::System.Text.Json.JsonEncodedText.Encode("Variations");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PaymentModes = global::System.Text.Json.JsonEncodedText.Encode("PaymentModes");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Attachments = global::System.Text.Json.JsonEncodedText.Encode("Attachments");
        /// <summary>
        /// "AdditionalAmounts", "AdditionalAmountValue" and "AdditionalAmountIdsToExclude" share a
        /// prefix but are separate keys. Each needs its own field and its own exact text.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AdditionalAmounts = global::System.Text.Json.JsonEncodedText.Encode("AdditionalAmounts");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TransportData = global::System.Text.Json.JsonEncodedText.Encode("TransportData");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Building = global::System.Text.Json.JsonEncodedText.Encode("Building");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Workstation = global::System.Text.Json.JsonEncodedText.Encode("Workstation");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FiscalPrints = global::System.Text.Json.JsonEncodedText.Encode("FiscalPrints");
        /// <summary>
        /// Keys starting with "Is" carry no type information in their encoded form. The bytes for
        /// "IsSplitByQuantity" say nothing about whether a true, false or null follows.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsSplitByQuantity = global::System.Text.Json.JsonEncodedText.Encode("IsSplitByQuantity");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Quantity = global::System.Text.Json.JsonEncodedText.Encode("Quantity");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UnitMeasure = global::System.Text.Json.JsonEncodedText.Encode("UnitMeasure");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_NetUnitPrice = global::System.Text.Json.JsonEncodedText.Encode("NetUnitPrice");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GrossUnitPrice = global::System.Text.Json.JsonEncodedText.Encode("GrossUnitPrice");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsNonTaxable = global::System.Text.Json.JsonEncodedText.Encode("IsNonTaxable");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsLinkedToOutstanding = global::System.Text.Json.JsonEncodedText.Encode("IsLinkedToOutstanding");
        /// <summary>
        /// "FiscalPrinterDeviceId" is separate from the plain "DeviceId" key above. Renaming either
        /// one leaves the other untouched.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FiscalPrinterDeviceId = global::System.Text.Json.JsonEncodedText.Encode("FiscalPrinterDeviceId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsSuccess = global::System.Text.Json.JsonEncodedText.Encode("IsSuccess");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PrintDateTime = global::System.Text.Json.JsonEncodedText.Encode("PrintDateTime");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PrintNumber = global::System.Text.Json.JsonEncodedText.Encode("PrintNumber");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Error = global::System.Text.Json.JsonEncodedText.Encode("Error");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsVoid = global::System.Text.Json.JsonEncodedText.Encode("IsVoid");
        /// <summary>
        /// "PaymentMode", "PaymentModes" and "PaymentModeId" differ only in their endings,
        /// "PaymentModes" by a single trailing 's'. With case-sensitive, whole-key matching, each
        /// one counts only as itself.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PaymentMode = global::System.Text.Json.JsonEncodedText.Encode("PaymentMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Schedules = global::System.Text.Json.JsonEncodedText.Encode("Schedules");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IbanCode = global::System.Text.Json.JsonEncodedText.Encode("IbanCode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Bank = global::System.Text.Json.JsonEncodedText.Encode("Bank");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BankTransferRecipient = global::System.Text.Json.JsonEncodedText.Encode("BankTransferRecipient");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BicSwiftCode = global::System.Text.Json.JsonEncodedText.Encode("BicSwiftCode");
        /// <summary>
        /// Like every entry, "Deadline" is encoded once and then reused. Nothing here validates or
        /// converts the value that follows it.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Deadline = global::System.Text.Json.JsonEncodedText.Encode("Deadline");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CarrierRegistry = global::System.Text.Json.JsonEncodedText.Encode("CarrierRegistry");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Address = global::System.Text.Json.JsonEncodedText.Encode("Address");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CityName = global::System.Text.Json.JsonEncodedText.Encode("CityName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PostalCode = global::System.Text.Json.JsonEncodedText.Encode("PostalCode");
        /// <summary>
        /// The casing "ProvinceISOCode" and "NationISOCode", with ISO in capitals, differs from the
        /// "Ip" style used in "IpAddress". Each key keeps its own casing, so normalizing one of
        /// them changes the exact key that field holds.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ProvinceISOCode = global::System.Text.Json.JsonEncodedText.Encode("ProvinceISOCode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_NationISOCode = global::System.Text.Json.JsonEncodedText.Encode("NationISOCode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DeliveryTerms = global::System.Text.Json.JsonEncodedText.Encode("DeliveryTerms");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PackageAppearance = global::System.Text.Json.JsonEncodedText.Encode("PackageAppearance");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PackageCount = global::System.Text.Json.JsonEncodedText.Encode("PackageCount");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PackageWeight = global::System.Text.Json.JsonEncodedText.Encode("PackageWeight");
        /// <summary>
        /// "WeightUnitMeasure", "UnitMeasure" and "UnitMeasureId" are three distinct entries. Only
        /// an exact, full key corresponds to each field.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_WeightUnitMeasure = global::System.Text.Json.JsonEncodedText.Encode("WeightUnitMeasure");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CarrierNote = global::System.Text.Json.JsonEncodedText.Encode("CarrierNote");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DeliveryDate = global::System.Text.Json.JsonEncodedText.Encode("DeliveryDate");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TransportStartDate = global::System.Text.Json.JsonEncodedText.Encode("TransportStartDate");
        /// <summary>
        /// "TaxableTotalAmount" sits alongside the other total keys ("NetTotalAmount",
        /// "VatTotalAmount", "GrossTotalAmount", "ToPayTotalAmount"). Each is its own value, with
        /// no grouping implied by this list.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DocumentTypeId = global::System.Text.Json.JsonEncodedText.Encode("DocumentTypeId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TaxableTotalAmount = global::System.Text.Json.JsonEncodedText.Encode("TaxableTotalAmount");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VatCollectability = global::System.Text.Json.JsonEncodedText.Encode("VatCollectability");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Rounding = global::System.Text.Json.JsonEncodedText.Encode("Rounding");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ConfigurationParameterType = global::System.Text.Json.JsonEncodedText.Encode("ConfigurationParameterType");
        /// <summary>
        /// Generic keys such as "GroupId" and "Value" are declared once, however many view models
        /// have a property with that JSON name.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GroupId = global::System.Text.Json.JsonEncodedText.Encode("GroupId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Value = global::System.Text.Json.JsonEncodedText.Encode("Value");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PaymentModeId = global::System.Text.Json.JsonEncodedText.Encode("PaymentModeId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RegistryContactId = global::System.Text.Json.JsonEncodedText.Encode("RegistryContactId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ContactTypeDescription = global::System.Text.Json.JsonEncodedText.Encode("ContactTypeDescription");
        /// <summary>
        /// "RegistryId", "RegistryTypeId", "RegistryContactId" and the registry keys above are
        /// separate entries. Each field must stay paired with its exact text for the one-to-one
        /// naming to hold.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RegistryId = global::System.Text.Json.JsonEncodedText.Encode("RegistryId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BusinessName = global::System.Text.Json.JsonEncodedText.Encode("BusinessName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FirstName = global::System.Text.Json.JsonEncodedText.Encode("FirstName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LastName = global::System.Text.Json.JsonEncodedText.Encode("LastName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VatNumber = global::System.Text.Json.JsonEncodedText.Encode("VatNumber");
        /// <summary>
        /// Names are encoded as plain JSON strings. Encoding does not change text like "VatNumber"
        /// or "FiscalCode" beyond what the default JavaScript encoder escapes, and these contain
        /// nothing it escapes.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FiscalCode = global::System.Text.Json.JsonEncodedText.Encode("FiscalCode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegalStatus = global::System.Text.Json.JsonEncodedText.Encode("LegalStatus");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Addresses = global::System.Text.Json.JsonEncodedText.Encode("Addresses");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Contacts = global::System.Text.Json.JsonEncodedText.Encode("Contacts");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RegistryTypeId = global::System.Text.Json.JsonEncodedText.Encode("RegistryTypeId");
        /// <summary>
        /// "CitizenshipNationId" is 19 characters and so 19 encoded bytes, like any all-ASCII key
        /// here.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CitizenshipNationId = global::System.Text.Json.JsonEncodedText.Encode("CitizenshipNationId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SubscriptionCode = global::System.Text.Json.JsonEncodedText.Encode("SubscriptionCode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MachineName = global::System.Text.Json.JsonEncodedText.Encode("MachineName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PairCode = global::System.Text.Json.JsonEncodedText.Encode("PairCode");
        /// <summary>
        /// "PairCodeExpirationDateTime" is 26 characters, so 26 encoded bytes. Only the key is
        /// held; no date value is involved at this point.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PairCodeExpirationDateTime = global::System.Text.Json.JsonEncodedText.Encode("PairCodeExpirationDateTime");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AccessToken = global::System.Text.Json.JsonEncodedText.Encode("AccessToken");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UnitMeasureId = global::System.Text.Json.JsonEncodedText.Encode("UnitMeasureId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Symbol = global::System.Text.Json.JsonEncodedText.Encode("Symbol");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VatCodeId = global::System.Text.Json.JsonEncodedText.Encode("VatCodeId");
        /// <summary>
        /// This is the last static field in this part. With textual ordering of initializers within
        /// the file, it is the final one assigned here, after s_defaultOptions, Default and every
        /// name above it.
        /// </summary>
        private static readonly global::System.Text.Json.JsonEncodedText PropName_WorkstationId = global::System.Text.Json.JsonEncodedText.Encode("WorkstationId");
    }
}
