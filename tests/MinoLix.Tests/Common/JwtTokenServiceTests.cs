/*
 * Exercises the JWT service resolved from AddJwt and the PEM and alphabet-encoding helpers of
 * CryptographyHelper. One service instance, built once in a static field, serves every test. Each
 * token test signs with the shared constant key and reads the claims back through
 * TryValidateToken, checking issuer, audience, signature, expiry and the claims returned. The PEM
 * tests pair a newly made self-signed certificate with several private keys.
 */
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Telvevan.Common.Helpers;
using Telvevan.Common.Web.Jwt;

namespace MinoLix.Tests.Common;

public class JwtTokenServiceTests
{
	private const string SECRET = "a-secret-of-at-least-thirty-two-bytes!";

	private static readonly IJwtTokenService _jwt = new ServiceCollection().AddJwt().BuildServiceProvider().GetRequiredService<IJwtTokenService>();

	[Fact]
	public void GeneratedToken_ValidatesWithItsClaimsIssuerAndAudience()
	{
		var token = _jwt.GenerateToken(SECRET, "minolix", ["https://api"], DateTime.UtcNow.AddMinutes(5),
			[new Claim(ClaimTypes.NameIdentifier, "agent"), new Claim("role", "")]);

		// Validation succeeds when any one of the accepted audiences matches the token's audience.
		Assert.True(_jwt.TryValidateToken(token, SECRET, "minolix", ["other", "https://api"], out var claims));
		// "exp" and "nbf" are not user claims, and a claim with an empty value is not written.
		Assert.Equal([(ClaimTypes.NameIdentifier, "agent")], claims.Select(c => (c.Type, c.Value)));
		// An empty issuer and an empty audience list skip those two checks, leaving only the key
		// and the lifetime to be tested.
		Assert.True(_jwt.TryValidateToken(token, SECRET, "", [], out _));

		// The issuer comparison is case-sensitive: "MinoLix" is rejected for a token issued as
		// "minolix".
		Assert.False(_jwt.TryValidateToken(token, SECRET, "MinoLix", [], out _));
		Assert.False(_jwt.TryValidateToken(token, SECRET, "", ["other"], out _));
	}

	[Fact]
	public void Validation_FailsOnWrongKeyTamperingAndExpiry()
	{
		var token = _jwt.GenerateToken(SECRET, expires: DateTime.UtcNow.AddMinutes(5), claims: [new Claim("sub", "1")]);
		Assert.False(_jwt.TryValidateToken(token, SECRET + "x", "", [], out var claims));
		// A failed validation leaves the claims output null.
		Assert.Null(claims);

		var parts = token.Split('.');
		// Builds a base64url payload by hand: standard Base64 with the padding stripped and '+'
		// and '/' swapped for '-' and '_'. Placed between the original header and signature, it
		// must break the signature check.
		var forged = Convert.ToBase64String(Encoding.UTF8.GetBytes("""{"sub":"2"}""")).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		Assert.False(_jwt.TryValidateToken($"{parts[0]}.{forged}.{parts[2]}", SECRET, "", [], out _));

		// A token that expired one second ago is already rejected, so any clock tolerance must be
		// below one second.
		var expired = _jwt.GenerateToken(SECRET, expires: DateTime.UtcNow.AddSeconds(-1));
		Assert.False(_jwt.TryValidateToken(expired, SECRET, "", [], out _));
	}

	[Fact]
	public void GenerateToken_AcceptsRepeatedClaimType()
	{
		var token = _jwt.GenerateToken(SECRET, claims: [new Claim("role", "reader"), new Claim("role", "writer")]);

		Assert.True(_jwt.TryValidateToken(token, SECRET, "", [], out var claims));
		// Two claims of the same type come back as a single claim of that type.
		Assert.Equal("role", Assert.Single(claims).Type);
	}

	/// <summary>
	/// The trailing newline lets a second PEM block be appended on its own line.
	/// </summary>
	private static string SelfSignedPem(RSA key) =>
		new CertificateRequest("CN=minolix", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
			.CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(1)).ExportCertificatePem() + "\n";

	[Fact]
	public void PemWithKey_ReturnsAnErrorForACertificateFollowedByAnother()
	{
		using var rsa = RSA.Create(2048);
		var pem = SelfSignedPem(rsa);
		Assert.True(CryptographyHelper.TryParseCertificateFromPemWithKey(pem + rsa.ExportPkcs8PrivateKeyPem(), out var certificate, out _));
		Assert.True(certificate.HasPrivateKey);

		// A second certificate in the place where a key is expected is refused with an error.
		Assert.False(CryptographyHelper.TryParseCertificateFromPemWithKey(pem + pem, out _, out var error));
		Assert.NotNull(error);
	}

	[Fact]
	public void PemWithKey_ReturnsAnErrorForANonRsaOrNotMatchingKey()
	{
		using var rsa = RSA.Create(2048);
		using var other = RSA.Create(2048);
		using var ec = ECDsa.Create(ECCurve.NamedCurves.nistP256);
		var pem = SelfSignedPem(rsa);

		// Covers an EC key, and an RSA key that does not belong to the certificate, in both PKCS#8
		// and PKCS#1 PEM form.
		foreach (var key in new[] { ec.ExportPkcs8PrivateKeyPem(), other.ExportPkcs8PrivateKeyPem(), other.ExportRSAPrivateKeyPem() })
		{
			Assert.False(CryptographyHelper.TryParseCertificateFromPemWithKey(pem + key, out _, out var error));
			Assert.NotNull(error);
		}
	}

	[Fact]
	public void AlphabetEncoding_KeepsLeadingZeroBytes()
	{
		byte[] data = [0, 0, 1, 2];
		foreach (var encoder in new CryptographyHelper.Encoding.AlphabetEncoder[] { CryptographyHelper.Encoding.Base32.Default, CryptographyHelper.Encoding.Base62.Default })
		{
			Assert.Equal(data, encoder.DecodeToArray(encoder.EncodeToString(data)));
			// An input made only of zero bytes must also survive the round trip: two bytes in, two
			// bytes out.
			Assert.Equal(new byte[2], encoder.DecodeToArray(encoder.EncodeToString(new byte[2])));
		}
		Assert.Equal("AAIC", CryptographyHelper.Encoding.Base32.Default.EncodeToString(data));
		// Base64 decodes from UTF-8 bytes, here with padding.
		Assert.Equal(data, CryptographyHelper.Encoding.Base64.Default.DecodeToArray("AAABAg=="u8));
	}
}
