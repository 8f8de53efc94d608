/*
 * Creates a token string from a secret key with optional issuer, audiences, expiry and claims, and
 * validates one against a secret, issuer and optional audiences. When TryValidateToken returns
 * true, its claims list is non-null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Claims;

namespace Telvevan.Common.Web.Jwt;

public interface IJwtTokenService {

	string		GenerateToken			(string secretKey, string? issuer = null, string[]? audiences = null, DateTime? expires = null, IEnumerable<Claim>? claims = null);

	bool		TryValidateToken		(string token, string secretKey, string validIssuer, string[]? validAudiences, [NotNullWhen(true)] out List<Claim>? claims);

} //interface IJwtTokenService
