using Grpc.Core;
using Telvevan.Common.Enums;
using Telvevan.Common.Models;
using ProtoBuf.Grpc;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Telvevan.Grpc.Extensions;

/// <summary>
/// Provides extension methods for gRPC call contexts to facilitate metadata handling and context parameter extraction.
/// </summary>
/// <remarks>This static class contains helper methods to simplify working with gRPC metadata, such as converting
/// metadata entries to specific types and constructing contexts with additional information like language type, IP
/// address, and identifiers. These methods are useful for reading and writing custom metadata in gRPC calls, enabling
/// more flexible service implementations.</remarks>
public static class CallContextExtensions
{

    /// <summary>
    /// Header keys read here must match those written by the With* methods below. Missing integer
    /// headers leave the matching nullable fields null.
    /// </summary>
    public static ContextParams CreateContextParams(this CallContext callContext)
    {
        // Without request headers no parameter can be read, so this fails at once rather than
        // returning a ContextParams that is entirely empty.
        if(callContext.RequestHeaders is null)
        {
            throw new NullReferenceException("Missing call context headers");
        }
        
        // The LanguageType cast does not validate. A missing header stays null, but an unknown
        // number passes through as an undefined enum value.
        return new ContextParams()
        {
            Language = (LanguageType?)callContext.RequestHeaders.GetInt32("language-type"),
            IpAddress = callContext.RequestHeaders.GetString("ip-address"),

            OperatorId = callContext.RequestHeaders.GetInt32("operator-id"),

            ApiKeyId = callContext.RequestHeaders.GetInt32("api-key-id"),
            CompanyUserId = callContext.RequestHeaders.GetInt32("company-user-id"),
            CompanyId = callContext.RequestHeaders.GetInt32("company-id"),
            IsDemoCompany = (callContext.RequestHeaders.GetInt32("is-demo-company") == 1),
            IsAdministratorCompanyUser = (callContext.RequestHeaders.GetInt32("is-administrator-company-user") == 1)
        };
    }

    /// <summary>
    /// Attempts to retrieve an integer value from the gRPC metadata using the specified key.
    /// </summary>
    /// <remarks>Use this method to safely extract integer metadata values without risking exceptions if the
    /// key is missing or the value is not an integer.</remarks>
    /// <param name="metadata">The gRPC metadata collection from which to retrieve the value. Cannot be null.</param>
    /// <param name="metadataKey">The key associated with the metadata entry to retrieve. Cannot be null.</param>
    /// <param name="value">When this method returns, contains the integer value associated with the specified key if found; otherwise,
    /// null. This parameter is passed uninitialized.</param>
    /// <returns>true if the metadata entry exists and its value is an integer; otherwise, false.</returns>
    public static bool TryGetInt32(this Metadata metadata, string metadataKey, [NotNullWhen(true)] out int? value)
    {
        value = metadata.GetInt32(metadataKey);
        // Only null means not found. Whatever GetInt32 returns for a present key counts as
        // success.
        return (value is not null);
    }

    /// <summary>
    /// Attempts to retrieve a string value from the specified gRPC metadata using the given key.
    /// </summary>
    /// <remarks>This method is useful for safely accessing metadata values without risking exceptions if the
    /// key does not exist or the value is null or empty.</remarks>
    /// <param name="metadata">The gRPC metadata collection from which to retrieve the value. Cannot be null.</param>
    /// <param name="metadataKey">The key associated with the metadata entry to retrieve. Cannot be null.</param>
    /// <param name="value">When this method returns, contains the string value associated with the specified key if found; otherwise,
    /// null. Will not be null or empty if the method returns true.</param>
    /// <returns>true if a non-empty string value is found for the specified key; otherwise, false.</returns>
    public static bool TryGetString(this Metadata metadata, string metadataKey, [NotNullWhen(true)] out string? value)
    {
        value = metadata.GetString(metadataKey);
        // An empty string counts as not found, unlike in the Int32 and byte overloads. The out
        // value still holds that empty string when this returns false.
        return (!string.IsNullOrEmpty(value));
    }

    /// <summary>
    /// Attempts to retrieve a byte array associated with the specified key from the given gRPC metadata.
    /// </summary>
    /// <remarks>This method allows safe retrieval of byte array metadata without requiring prior knowledge of
    /// the key's presence. Use this method to check for and obtain binary data included in gRPC metadata.</remarks>
    /// <param name="metadata">The gRPC metadata collection from which to retrieve the byte array. Cannot be null.</param>
    /// <param name="metadataKey">The key identifying the byte array to retrieve from the metadata. Cannot be null.</param>
    /// <param name="value">When this method returns, contains the byte array associated with the specified key if found; otherwise,
    /// <see langword="null"/>. This parameter is passed uninitialized.</param>
    /// <returns><see langword="true"/> if the metadata contains a byte array for the specified key; otherwise, <see
    /// langword="false"/>.</returns>
    public static bool TryGetBytes(this Metadata metadata, string metadataKey, [NotNullWhen(true)] out byte[]? value)
    {
        value = metadata.GetBytes(metadataKey);
        // An empty array still counts as found; only null means absent.
        return (value is not null);
    }

    /// <summary>
    /// Adds the specified IP address to the metadata collection under the "ip-address" key.
    /// </summary>
    /// <remarks>The method does not add the IP address if it is null or empty. The metadata collection is
    /// modified in place and returned to allow for method chaining.</remarks>
    /// <param name="metadata">The metadata collection to which the IP address will be added. Cannot be null.</param>
    /// <param name="ipAddress">The IP address to add to the metadata. If the value is null or empty, no entry is added.</param>
    /// <returns>The metadata collection with the IP address entry added, if the value was not null or empty.</returns>
    public static Metadata WithIpAddress(this Metadata metadata, string ipAddress)
    {
        // An empty address is skipped, so the receiver sees no header and reads IpAddress as null.
        if(!string.IsNullOrEmpty(ipAddress))
        {
            // Metadata.Add appends. Calling this twice on the same collection leaves two
            // "ip-address" entries.
            metadata.Add("ip-address", ipAddress);
        }
        return metadata;
    }

    /// <summary>
    /// Adds the specified language type to the metadata collection for use in gRPC calls.
    /// </summary>
    /// <param name="metadata">The metadata collection to which the language type will be added. Cannot be null.</param>
    /// <param name="languageType">The language type to include in the metadata.</param>
    /// <returns>The updated <see cref="Metadata"/> instance that includes the specified language type.</returns>
    public static Metadata WithLanguageType(this Metadata metadata, LanguageType languageType)
    {
        // Always written, as the enum's numeric value. The receiver casts it back, so sender and
        // receiver must share the same LanguageType numbering.
        metadata.Add("language-type", (int)languageType);
        return metadata;
    }

    /// <summary>
    /// Adds the specified API key ID to the metadata collection if a value is provided.
    /// </summary>
    /// <param name="metadata">The metadata collection to which the API key ID will be added. Cannot be null.</param>
    /// <param name="apiKeyId">The API key ID to add to the metadata. If null, no metadata is added.</param>
    /// <returns>The metadata collection with the API key ID added, if specified.</returns>
    public static Metadata WithApiKeyId(this Metadata metadata, int? apiKeyId)
    {
        // Null writes nothing and the receiver reads null. Zero is still sent as a real value.
        if(apiKeyId is not null)
        {
            metadata.Add("api-key-id", apiKeyId.Value);
        }
        return metadata;
    }

    /// <summary>
    /// Adds the specified company identifier to the metadata collection if a value is provided.
    /// </summary>
    /// <param name="metadata">The metadata collection to which the company identifier will be added. Cannot be null.</param>
    /// <param name="companyId">The company identifier to include in the metadata. If null, no entry is added.</param>
    /// <returns>The metadata collection with the company identifier added, if a value was provided.</returns>
    public static Metadata WithCompanyId(this Metadata metadata, int? companyId)
    {
        // Null writes nothing. The receiver's CompanyId then stays null, and zero is still sent.
        if(companyId is not null)
        {
            metadata.Add("company-id", companyId.Value);
        }    
        return metadata;
    }

    /// <summary>
    /// Adds the specified company user identifier to the metadata collection if a value is provided.
    /// </summary>
    /// <param name="metadata">The metadata collection to which the company user identifier will be added. Cannot be null.</param>
    /// <param name="companyUserId">The company user identifier to add to the metadata. If null, no metadata entry is added.</param>
    /// <returns>The updated metadata collection, including the company user identifier if it was provided.</returns>
    public static Metadata WithCompanyUserId(this Metadata metadata, int? companyUserId)
    {
        // Null writes nothing. The receiver's CompanyUserId then stays null, and zero is still
        // sent.
        if(companyUserId is not null)
        {
            metadata.Add("company-user-id", companyUserId.Value);
        }
        return metadata;
    }

    /// <summary>
    /// Adds a metadata entry indicating whether the current operation is performed by a demo company.
    /// </summary>
    /// <param name="metadata">The metadata collection to which the demo company flag will be added. Cannot be null.</param>
    /// <param name="isDemoCompany"><see langword="true"/> to indicate the operation is performed by a demo company; otherwise, <see
    /// langword="false"/>.</param>
    /// <returns>The updated metadata collection containing the demo company flag.</returns>
    public static Metadata WithIsDemoCompany(this Metadata metadata, bool isDemoCompany)
    {
        // Always written as 1 or 0 to match the == 1 test on read. A missing header and 0 both
        // read as false.
        metadata.Add("is-demo-company", (isDemoCompany ? 1 : 0));
        return metadata;
    }

    /// <summary>
    /// Adds a metadata entry indicating whether the company user is an administrator.
    /// </summary>
    /// <remarks>This method is useful for distinguishing administrator users in downstream processing or
    /// logging.</remarks>
    /// <param name="metadata">The metadata collection to which the administrator flag will be added. Cannot be null.</param>
    /// <param name="isAdministratorCompanyUser">true to indicate that the company user has administrator privileges; otherwise, false.</param>
    /// <returns>The updated metadata collection containing the administrator flag.</returns>
    public static Metadata WithIsAdministratorCompanyUser(this Metadata metadata, bool isAdministratorCompanyUser)
    {
        // Encoded as 1 or 0. On read, only 1 yields true.
        metadata.Add("is-administrator-company-user", (isAdministratorCompanyUser ? 1 : 0));
        return metadata;
    }

    /// <summary>
    /// Adds the specified operator identifier to the metadata collection if a non-null value is provided.
    /// </summary>
    /// <param name="metadata">The metadata collection to which the operator identifier will be added. Cannot be null.</param>
    /// <param name="operatorId">The operator identifier to include in the metadata. If null, no entry is added.</param>
    /// <returns>The updated metadata collection, including the operator identifier if it was provided.</returns>
    public static Metadata WithOperatorId(this Metadata metadata, int? operatorId)
    {
        // Null writes nothing, so the receiver's OperatorId stays null.
        if (operatorId is not null)
        {
            metadata.Add("operator-id", operatorId.Value);
        }
        return metadata;
    }

}
