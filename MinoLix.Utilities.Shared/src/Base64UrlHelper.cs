using System.Buffers.Text;

namespace MinoLix.Utilities.Shared;

/// <summary>
/// Base64url (RFC 4648 §5) without padding, as used by the JWS compact segments of the signed manifest.
/// </summary>
internal static class Base64UrlHelper
{
    /// <summary>
    /// Encodes <paramref name="data"/> as unpadded base64url text.
    /// </summary>
    public static string Base64UrlEncode(byte[] data) =>
        Base64Url.EncodeToString(data);

    /// <summary>
    /// Decodes base64url text; throws <see cref="FormatException"/> when it is not valid base64url.
    /// </summary>
    public static byte[] Base64UrlDecode(string text) =>
        Base64Url.DecodeFromChars(text);
}
