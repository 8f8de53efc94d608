/*
 * Holds shared compile-time constants for the gRPC layer: a justification text, a ladder of
 * integer base values and the metadata header keys that carry per-call context between client and
 * server. Because they are const, each value is copied into calling assemblies at compile time, so
 * changing one means rebuilding those callers.
 */
namespace Telvevan.Grpc;

public class GrpcConstants
{
    /// <summary>
    /// Text stating that subtypes are added to protobuf-net's RuntimeTypeModel.Default by hand
    /// instead of through ProtoInclude attributes.
    /// </summary>
    public const string SUPPRESS_INCLUDE_NOT_DECLARED_WARNING_JUSTIFICATION =
        "SubType may (and must) be manually added to the RuntimeTypeModel.Default";

    #region Grpc Fields

    /// <summary>
    /// The base values rise in steps of 25, from 100 up to 450, and none repeat.
    /// </summary>
    public const int ACCOUNTING_BASE_GRPC_FIELD_NUMBER = 100;

    public const int CONFIGURATION_BASE_GRPC_FIELD_NUMBER = 125;

    public const int ANALYTICS_BASE_GRPC_FIELD_NUMBER = 150;

    public const int CURRENCY_BASE_GRPC_FIELD_NUMBER = 175;

    public const int EXCHANGE_BASE_GRPC_FIELD_NUMBER = 200;

    public const int IDENTITY_BASE_GRPC_FIELD_NUMBER = 225;

    public const int LOCATION_BASE_GRPC_FIELD_NUMBER = 250;

    public const int LOGGING_BASE_GRPC_FIELD_NUMBER = 275;

    public const int MACHINE_LEARNING_BASE_GRPC_FIELD_NUMBER = 300;

    public const int PRIME_ENTRY_BASE_GRPC_FIELD_NUMBER = 325;

    public const int PROPERTY_BASE_GRPC_FIELD_NUMBER = 350;

    public const int REGISTRY_BASE_GRPC_FIELD_NUMBER = 375;

    public const int ZALSATRO_BASE_GRPC_FIELD_NUMBER = 400;

    public const int RESERVATION_BASE_GRPC_FIELD_NUMBER = 425;

    public const int PDF_BASE_GRPC_FIELD_NUMBER = 450;

    #endregion Grpc Fields

    #region Metadata Headers

    /// <summary>
    /// Header keys are all lowercase and hyphenated, which matches gRPC metadata because it
    /// transmits keys in lowercase.
    /// </summary>
    public const string METADATA_LANGUAGE_TYPE_HEADER_NAME = "language-type";

    public const string METADATA_IP_ADDRESS_HEADER_NAME = "ip-address";

    public const string METADATA_API_KEY_ID_HEADER_NAME = "api-key-id";

    public const string METADATA_COMPANY_USER_ID_HEADER_NAME = "company-user-id";

    public const string METADATA_COMPANY_ID_HEADER_NAME = "company-id";

    public const string METADATA_IS_DEMO_COMPANY_HEADER_NAME = "is-demo-company";

    public const string METADATA_IS_ADMINISTRATOR_COMPANY_HEADER_NAME = "is-administrator-company-user";

    public const string METADATA_OPERATOR_ID_HEADER_NAME = "operator-id";

    #endregion Metadata Headers
}
