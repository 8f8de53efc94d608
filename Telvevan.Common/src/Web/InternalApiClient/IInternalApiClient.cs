/*
 * Extends IClient with WithTokenClaims, which returns an IInternalApiClient so further requests
 * can follow on the result.
 */
using System.Collections.Generic;
using System.Security.Claims;

namespace Telvevan.Common.Web.InternalApiClient;

public interface IInternalApiClient : IClient {

	IInternalApiClient	WithTokenClaims			(IEnumerable<Claim> claims);

} //interface IInternalApiClient
