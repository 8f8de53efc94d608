/*
 * Turns a ContextParams into gRPC call options whose request headers carry its language, IP
 * address, identifiers and flags, with an optional cancellation token.
 */
using Grpc.Core;
using Telvevan.Common.Models;
using System.Collections.Generic;
using System.Threading;

namespace Telvevan.Grpc.Extensions;

public static class ContextParamsExtensions
{
    public static CallOptions CreateCallOptions(this ContextParams contextParams)
    {
        CallOptions callOptions = new CallOptions();
        // Language is always sent, falling back to the enum's zero value when unset; both flags
        // are always sent as 1 or 0; null identifiers and an empty IP address are left out.
        return callOptions.WithHeaders(
            new Metadata()
                .WithLanguageType(contextParams.Language.GetValueOrDefault())
                .WithIpAddress(contextParams.IpAddress)
                .WithOperatorId(contextParams.OperatorId)
                .WithCompanyUserId(contextParams.CompanyUserId)
                .WithCompanyId(contextParams.CompanyId)
                .WithIsDemoCompany(contextParams.IsDemoCompany)
                .WithIsAdministratorCompanyUser(contextParams.IsAdministratorCompanyUser)
                .WithApiKeyId(contextParams.ApiKeyId)
            );
    }
    public static CallOptions CreateCallOptions(this ContextParams contextParams, CancellationToken cancellationToken)
    {
        // CallOptions is a struct, so this returns a new value holding both the headers and the
        // token.
        return CreateCallOptions(contextParams).WithCancellationToken(cancellationToken);
    }

}
