// Stands in for the package LitJWT (not served here): the signing algorithm that Telvevan.Common's
// JwtTokenService passes to JwtEncoder/JwtDecoder, HMAC-SHA256 through System.Security.Cryptography.
using System.Security.Cryptography;

namespace LitJWT
{
    /// <summary>A JWS signing algorithm: its "alg" header name, signing and verification.</summary>
    public interface IJwtAlgorithm
    {
        string AlgName { get; }

        byte[] Sign(ReadOnlySpan<byte> source);

        bool Verify(ReadOnlySpan<byte> source, ReadOnlySpan<byte> signature);
    }
}

namespace LitJWT.Algorithms
{
    /// <summary>HS256: HMAC with SHA-256 over "header.payload" with a shared key.</summary>
    public sealed class HS256Algorithm : IJwtAlgorithm
    {
        private readonly byte[] _key;

        public HS256Algorithm(byte[] key) => _key = key;

        public string AlgName => "HS256";

        public byte[] Sign(ReadOnlySpan<byte> source) => HMACSHA256.HashData(_key, source);

        public bool Verify(ReadOnlySpan<byte> source, ReadOnlySpan<byte> signature) =>
            CryptographicOperations.FixedTimeEquals(Sign(source), signature);
    }
}
