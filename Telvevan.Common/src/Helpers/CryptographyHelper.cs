/*
 * Collects static cryptographic utilities: hex formatting, loading X.509 certificates from PEM or
 * base64 PFX text, positional alphabet encoders, AES-GCM encryption with a versioned envelope,
 * reversible fixed-length identifier tokens, and plain and keyed hashing. Each algorithm family is
 * a nested static class, and its concrete types expose a shared Default instance behind a private
 * constructor. The PEM-with-key path walks the input one block at a time, classifies each block by
 * its label through GetKeyFromPemFields, and only then attaches the private key to the
 * certificate. The hashing classes reuse ConvertToHexString for their string results. OpaqueToken
 * keeps a per-thread cache of AES states looked up by a fingerprint of the key.
 */
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Telvevan.Common.Helpers;

public static class CryptographyHelper
{
    [return: NotNullIfNotNull(nameof(bytes))]
    public static string? ConvertToHexString(byte[]? bytes)
    {
        // Convert.ToHexString writes two uppercase hex digits per byte with no separator; a null
        // array gives null and an empty array gives an empty string.
        return bytes == null ? null : Convert.ToHexString(bytes);
    }

    /// <summary>
    /// Places the divider between each pair of hex digits and never at either end. Example: [0xAB,
    /// 0xCD, 0xEF] gives "ABCDEF", which needs two dividers, so ':' produces "AB:CD:EF". A single
    /// byte or an empty array needs no divider and is returned as plain hex.
    /// </summary>
    [return: NotNullIfNotNull(nameof(bytes))]
    public static string? ConvertToHexString(byte[]? bytes, char dividerChar)
    {
        var charactersString = ConvertToHexString(bytes);

        if (!string.IsNullOrEmpty(charactersString))
        {
            // Half the hex length is the byte count, and the number of dividers is one less than
            // that.
            var dividerCount = Math.Max(0, charactersString.Length / 2 - 1);
            if (dividerCount > 0)
            {
                Span<char> value = stackalloc char[charactersString.Length + dividerCount];
                // The counter is reused as the number of dividers already written, which shifts
                // each later character right. Trace for "ABCDEF": at index 2 the divider goes to
                // slot 2, the count becomes 1, and 'C' lands in slot 3.
                dividerCount = 0;
                foreach ((var index, var character) in charactersString.Index())
                {
                    if (index > 0 && index % 2 == 0)
                    {
                        value[index + dividerCount] = dividerChar;
                        dividerCount++;
                    }
                    value[index + dividerCount] = character;
                }
                return new(value);
            }
        }

        return charactersString;
    }

    /// <summary>
    /// Any exception from CreateFromPem, such as for text with no certificate block, is caught and
    /// its message is returned through error, with certificate left null.
    /// </summary>
    public static bool TryParseCertificateFromPem(string pemContent, [NotNullWhen(true)] out X509Certificate2? certificate, [NotNullWhen(false)] out string? error)
    {
        error = null;
        certificate = null;

        try
        {
            certificate = X509Certificate2.CreateFromPem(pemContent);
            return true;
        }
        catch (Exception e)
        {
            error = e.Message;
            return false;
        }
    }

    /// <summary>
    /// The certificate block and the private key block must be the first two PEM blocks, in either
    /// order; any later blocks are not read. PKCS#8 "PRIVATE KEY" and PKCS#1 "RSA PRIVATE KEY"
    /// blocks are both imported as RSA keys.
    /// </summary>
    public static bool TryParseCertificateFromPemWithKey(string pemContent, [NotNullWhen(true)] out X509Certificate2? certificate, [NotNullWhen(false)] out string? error)
    {
        error = null;
        certificate = null;

        var pemBytes = pemContent.AsSpan();
        // Use Span-based `ReadOnlySpan<char>` overload to avoid `pemContent` string allocation.
        if (!PemEncoding.TryFind(pemBytes, out var pemFields))
        {
            error = "No valid pem content provided.";

            return false;
        }

        // Maps each recognised block kind to its decoded DER bytes. The capacity of 2 matches the
        // two blocks that are read.
        Dictionary<CertificateKeyKinds, byte[]> keys = new(2);
        // Read all key kinds from given pem content. Public and private keys should be extracted from the same pem string.
        var currentKeyField = GetKeyFromPemFields(pemBytes, pemFields);
        // A null result means the label was not recognised. The block is skipped instead of
        // rejected, and the count checks below then report what is missing.
        if (currentKeyField != null)
        {
            keys.Add(currentKeyField.Value.keyKind, currentKeyField.Value.keyBytes);
        }
        // Slices past the end of the first block so TryFind locates the next one. The new field
        // offsets are relative to this slice, which is also the span that GetKeyFromPemFields
        // indexes into.
        pemBytes = pemBytes[pemFields.Location.End.Value..];
        // Try find second pem content.
        if (!PemEncoding.TryFind(pemBytes, out pemFields))
        {
            error = "Only one pem fields found. Pem content must have both public and private keys.";

            return false;
        }

        currentKeyField = GetKeyFromPemFields(pemBytes, pemFields);
        // TryAdd fails when the second block has the same kind as the first, for example two
        // CERTIFICATE blocks.
        if (currentKeyField != null && !keys.TryAdd(currentKeyField.Value.keyKind, currentKeyField.Value.keyBytes))
        {
            error = "Pem content must have a certificate and a private key, not two blocks of the same kind.";
            return false;
        }

        // Example: a private key followed by a block with an unknown label leaves only the Pkcs8
        // entry, so the method fails here.
        if (!keys.TryGetValue(CertificateKeyKinds.PublicKey, out var publicKey))
        {
            error = "Pem content doesn't contain a public key.";
            return false;
        }

        // A duplicate key kind in the second block returns above, so only distinct kinds reach
        // this point.
        if (keys.Count == 1)
        {
            error = "Pem content doesn't contain private key.";
            return false;
        }

        try
        {
            using RSA rsa = RSA.Create();
            // With two distinct kinds and one of them PublicKey, this selects the other entry.
            // Only Pkcs8 and RsaPrivateKey have import branches.
            var firstKeyPair = keys.FirstOrDefault(key => key.Key != CertificateKeyKinds.PublicKey);
            if (firstKeyPair.Key == CertificateKeyKinds.Pkcs8)
            {
                rsa.ImportPkcs8PrivateKey(firstKeyPair.Value.AsSpan(), out _);
            }
            else if (firstKeyPair.Key == CertificateKeyKinds.RsaPrivateKey)
            {
                rsa.ImportRSAPrivateKey(firstKeyPair.Value.AsSpan(), out _);
            }

            // Loads the certificate's DER bytes and returns a copy bound to the imported RSA key.
            // A key that does not match the certificate's public key throws, and its message is
            // returned through error.
            certificate = X509CertificateLoader.LoadCertificate(publicKey).CopyWithPrivateKey(rsa);

            return true;
        }
        catch (Exception e)
        {
            error = e.Message;
            return false;
        }
    }

    /// <summary>
    /// Decodes the base64 text, then opens the PKCS#12 data with the password. Invalid base64 and a
    /// wrong password both throw, and the exception message is returned through error.
    /// </summary>
    public static bool TryParseCertificateFromPfx(string base64PfxContent, string password, [NotNullWhen(true)] out X509Certificate2? certificate, [NotNullWhen(false)] out string? error)
    {
        error = null;
        certificate = null;

        try
        {
            var pfxBytes = Convert.FromBase64String(base64PfxContent);
            certificate = X509CertificateLoader.LoadPkcs12(pfxBytes, password, X509KeyStorageFlags.DefaultKeySet);

            return true;
        }
        catch (Exception e)
        {
            error = e.Message;
            return false;
        }
    }

    /// <summary>
    /// Sizes the buffer from DecodedDataLength, and the label is classified only if base64 decoding
    /// fills it exactly. Labels are compared exactly and case-sensitively. An unrecognised label
    /// returns null. When decoding does not fill the buffer, the label is not checked and the kind
    /// stays None.
    /// </summary>
    private static (byte[] keyBytes, CertificateKeyKinds keyKind)? GetKeyFromPemFields(ReadOnlySpan<char> pemContentSpan, PemFields pemFields)
    {
        var keyBytes = new byte[pemFields.DecodedDataLength];
        var keyKind = CertificateKeyKinds.None;
        if (Convert.TryFromBase64Chars(pemContentSpan[pemFields.Base64Data], keyBytes, out var bytesWritten)
            && bytesWritten == keyBytes.Length)
        {
            var labelSpan = pemContentSpan[pemFields.Label];
            if (labelSpan.SequenceEqual("CERTIFICATE".AsSpan()))
            {
                keyKind = CertificateKeyKinds.PublicKey;
            }
            else if (labelSpan.SequenceEqual("PRIVATE KEY".AsSpan()))
            {
                keyKind = CertificateKeyKinds.Pkcs8;
            }
            else if (labelSpan.SequenceEqual("RSA PRIVATE KEY".AsSpan()))
            {
                keyKind = CertificateKeyKinds.RsaPrivateKey;
            }
            else
            {
                return null;
            }
        }

        return (keyBytes, keyKind);
    }

    /// <summary>
    /// The nested class named Encoding hides System.Text.Encoding inside this helper, which is why
    /// the encoders write out System.Text.Encoding in full.
    /// </summary>
    public static class Encoding
    {
        /// <summary>
        /// Radix 32. 'A' is the zero digit, so it is also the character used for leading zero
        /// bytes.
        /// </summary>
        public sealed class Base32 : AlphabetEncoder
        {
            public static Base32 Default { get; } = new();

            private Base32() : base("ABCDEFGHIJKLMNOPQRSTUVWXYZ234567")
            {
            }
        }

        /// <summary>
        /// Radix 62 made of digits, then uppercase, then lowercase letters. '0' is the zero digit
        /// and pads leading zero bytes.
        /// </summary>
        public sealed class Base62 : AlphabetEncoder
        {
            public static Base62 Default { get; } = new();

            private Base62() : base("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz")
            {
            }
        }

        /// <summary>
        /// Delegates to Convert base64 and has no alphabet. The null alphabet goes unused because
        /// each overridden member avoids _alphabet, while the inherited number helpers
        /// EncodeToString(int), TryDecodeToUInt64(string) and TryDecodeToInt32 route into the
        /// overrides that throw.
        /// </summary>
        public sealed class Base64 : AlphabetEncoder
        {
            public static Base64 Default { get; } = new();

            private Base64() : base(null!)
            {
            }

            public override string EncodeToString(string text, System.Text.Encoding? encoding = null)
            {
                ReadOnlySpan<byte> bytes = (encoding ?? System.Text.Encoding.UTF8).GetBytes(text);
                return EncodeToString(in bytes);
            }

            public override string EncodeToString(in ReadOnlySpan<byte> bytes)
            {
                return bytes.Length == 0 ? string.Empty : Convert.ToBase64String(bytes);
            }

            public override string EncodeToString(ulong number)
            {
                throw new InvalidOperationException($"Base64 encoding for numbers (int, long, etc..) is not supported.");
            }

            public override byte[] DecodeToArray(string text)
            {
                return string.IsNullOrEmpty(text) ? [] : Convert.FromBase64String(text);
            }

            /// <summary>
            /// Treats the input bytes as UTF-8 text of base64 characters, not as raw data to
            /// decode.
            /// </summary>
            public override byte[] DecodeToArray(in ReadOnlySpan<byte> bytes)
            {
                return DecodeToArray(System.Text.Encoding.UTF8.GetString(bytes));
            }

            public override bool TryDecodeToUInt64(in ReadOnlySpan<char> text, out ulong number)
            {
                throw new InvalidOperationException($"Base64 decoding for numbers (int, long, etc..) is not supported.");
            }
        }

        /// <summary>
        /// Use alphabet based encoding helper.
        /// <para>
        /// Don't use this class directly. Instead use <see cref="Base32"/> and all other specific alphabet encodings.
        /// </para>
        /// </summary>
        public class AlphabetEncoder
        {
            /// <summary>
            /// The position of each character is its digit value and the length is the radix. The
            /// first character is the zero digit.
            /// </summary>
            private readonly string _alphabet;

            public AlphabetEncoder(string alphabet)
            {
                _alphabet = alphabet;
            }

            /// <summary>
            /// Returns the encoded text as bytes, not the raw input bytes. Example: Base32 of "a"
            /// encodes byte 97 = 3·32 + 1 as "DB", so the result is the UTF-8 bytes [0x44, 0x42].
            /// </summary>
            public virtual byte[] EncodeToArray(string text, System.Text.Encoding? encoding = null)
            {
                encoding ??= System.Text.Encoding.UTF8;
                return encoding.GetBytes(EncodeToString(text, encoding));
            }

            /// <summary>
            /// The same encoding must be passed to DecodeToString to get the original text back.
            /// </summary>
            public virtual string EncodeToString(string text, System.Text.Encoding? encoding = null)
            {
                encoding ??= System.Text.Encoding.UTF8;
                ReadOnlySpan<byte> bytes = encoding.GetBytes(text);
                return Encode(in bytes);
            }

            public virtual string EncodeToString(in ReadOnlySpan<byte> bytes)
            {
                return bytes.Length == 0 ? string.Empty : Encode(in bytes);
            }

            /// <summary>
            /// Writes digits most significant first with no padding, so 0 becomes the single first
            /// character.
            /// </summary>
            public virtual string EncodeToString(ulong number)
            {
                return EncodeNumber(number);
            }

            /// <summary>
            /// Negative values are rejected because casting them to ulong would wrap to very large
            /// numbers.
            /// </summary>
            public string EncodeToString(int number)
            {
                ArgumentOutOfRangeException.ThrowIfNegative(number);
                return EncodeToString((ulong)number);
            }

            private string Encode(in ReadOnlySpan<byte> bytes)
            {
                if (bytes.Length == 0) return string.Empty;

                // Reads the bytes as unsigned big-endian, which drops leading zero bytes, so each one
                // is written as a leading first alphabet char. Example: [0x00, 0x01] encodes as "AB"
                // in Base32, and [0x01] as "B".
                var zeroCount = bytes.IndexOfAnyExcept((byte)0);
                if (zeroCount == -1) return new string(_alphabet[0], bytes.Length);

                // The bytes after the leading zeros are read as an unsigned big-endian number.
                // Example: Base62 of [0x01, 0x00] is 256 = 4·62 + 8, which encodes as "48".
                BigInteger number = new BigInteger(bytes[zeroCount..], true, true);
                return new string(_alphabet[0], zeroCount) + EncodeNumber(number);
            }

            /// <summary>
            /// Takes remainders by the radix and prepends each one, so the most significant digit
            /// comes first. Example: in Base32, 33 gives remainder 1 ('B'), then quotient 1 gives
            /// 'B', producing "BB".
            /// </summary>
            private string EncodeNumber(BigInteger number)
            {
                if (number == 0) return _alphabet[0].ToString();

                StringBuilder sb = new StringBuilder();
                while (number > 0)
                {
                    int index = (int)(number % _alphabet.Length);
                    sb.Insert(0, _alphabet[index]);
                    number /= _alphabet.Length;
                }
                return sb.ToString();
            }

            /// <summary>
            /// Is the inverse of EncodeToString(string, …) only when the same encoding is used on
            /// both sides.
            /// </summary>
            public virtual string DecodeToString(string text, System.Text.Encoding? encoding = null)
            {
                return (encoding ?? System.Text.Encoding.UTF8).GetString(DecodeToArray(text));
            }

            public virtual byte[] DecodeToArray(string text)
            {
                return Decode(text);
            }

            public virtual byte[] DecodeToArray(in ReadOnlySpan<byte> bytes)
            {
                return Decode(in bytes);
            }

            /// <summary>
            /// Reads digits most significant first, mirroring EncodeNumber, and accumulates in a
            /// BigInteger so overflow can be detected afterwards. Leading zero digits add no value,
            /// so Base32 "AB" and "B" both give 1; byte decoding would turn that "A" into a zero
            /// byte instead. Empty text or an unknown character returns false rather than throwing.
            /// </summary>
            public virtual bool TryDecodeToUInt64(in ReadOnlySpan<char> text, out ulong number)
            {
                number = 0;
                if (text.Length == 0)
                {
                    return false;
                }

                BigInteger value = BigInteger.Zero;
                foreach (var ch in text)
                {
                    int digit = _alphabet.IndexOf(ch);
                    if (digit == -1)
                    {
                        return false;
                    }

                    value = value * _alphabet.Length + digit;
                }

                // Long inputs can exceed 64 bits; for example, 13 Base32 digits can carry up to 65
                // bits.
                if (value > ulong.MaxValue)
                {
                    return false;
                }

                number = (ulong)value;
                return true;
            }

            public bool TryDecodeToUInt64(string text, out ulong number)
            {
                return TryDecodeToUInt64(text.AsSpan(), out number);
            }

            public bool TryDecodeToInt32(in ReadOnlySpan<char> text, out int number)
            {
                number = 0;
                // Values above int.MaxValue are rejected, so this method never produces a negative
                // int.
                if (!TryDecodeToUInt64(in text, out var @ulong) || @ulong > int.MaxValue)
                {
                    return false;
                }

                number = (int)@ulong;
                return true;
            }

            public bool TryDecodeToInt32(string text, out int number)
            {
                return TryDecodeToInt32(text.AsSpan(), out number);
            }

            /// <summary>
            /// Null or empty text gives an empty array. A character outside the alphabet throws
            /// InvalidOperationException from DecodeCharacters.
            /// </summary>
            private byte[] Decode(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return [];
                }

                // Use `string.AsSpan()` instead of `char[] charArray = text.ToCharArray()` to avoid allocating of string chars. 
                ReadOnlySpan<char> charArray = text.AsSpan();

                return DecodeCharacters(in charArray, _alphabet);
            }

            /// <summary>
            /// Turns the bytes into characters before decoding them. The only caller passes no
            /// encoding, so UTF-8 is used. If TryGetChars fails, an empty array is returned.
            /// </summary>
            private byte[] Decode(in ReadOnlySpan<byte> bytes, System.Text.Encoding? encoding = null)
            {
                if (bytes.Length == 0)
                {
                    return [];
                }

                encoding ??= System.Text.Encoding.UTF8;

                char[] charArray = new char[encoding.GetCharCount(bytes)];
                if (!encoding.TryGetChars(bytes, charArray, out var charsWritten))
                {
                    return [];
                }

                // Use Slice instead of Shift.
                ReadOnlySpan<char> chars = charArray.AsSpan(..charsWritten);

                return DecodeCharacters(in chars, _alphabet);
            }

            /// <summary>
            /// Accumulates the number the same way TryDecodeToUInt64 does, then restores the
            /// leading zero bytes that Encode turned into characters.
            /// </summary>
            private static byte[] DecodeCharacters(in ReadOnlySpan<char> characters, string alphabet)
            {
                var radix = alphabet.Length;
                BigInteger result = 0;
                foreach (var c in characters)
                {
                    var character = alphabet.IndexOf(c);
                    if (character == -1)
                    {
                        throw new InvalidOperationException($"Character '{c}' is not part of the alphabet '{alphabet}'.");
                    }

                    result = (result * radix) + character;
                }

                // Big-endian unsigned, so this mirrors Encode: each leading first alphabet char
                // decodes to a leading zero byte.
                var zeroCount = characters.IndexOfAnyExcept(alphabet[0]);
                // Input made only of the zero character gives one zero byte per character; for
                // example, Base32 "AAA" gives [0, 0, 0].
                if (zeroCount == -1) return new byte[characters.Length];

                // Example: Base32 "AB" gives a result of 1 with one leading zero character,
                // producing [0x00, 0x01].
                return [.. new byte[zeroCount], .. result.ToByteArray(true, true)];
            }
        }
    }

    public static class Encryption
    {
        /// <summary>
        /// The output layout is [version 1 byte][nonce 12 bytes][ciphertext n bytes][tag 16 bytes],
        /// and the ciphertext has the same length as the plaintext bytes.
        /// </summary>
        public sealed class AesGcm
        {
            private const int KEY_LENGTH = 32;
            private const int NONCE_LENGTH = 12;
            private const int TAG_LENGTH = 16;
            private const int FORMAT_VERSION_LENGTH = sizeof(byte);
            private static ReadOnlySpan<byte> KEY_DERIVATION_INFO => "telvevan-aes-256-gcm-v1"u8;
            private const byte FORMAT_VERSION = 1;

            public static AesGcm Default { get; } = new();

            private AesGcm()
            {
            }

            /// <summary>
            /// Each call fills a fresh random nonce, so encrypting the same text twice gives
            /// different output. Example: a 5-byte plaintext gives 1 + 12 + 5 + 16 = 34 bytes.
            /// Decrypting needs the same secret, associatedData and encoding.
            /// </summary>
            public byte[] Encrypt(string text, string secret, string? associatedData = null, System.Text.Encoding? encoding = null)
            {
                ArgumentNullException.ThrowIfNull(text);
                ArgumentException.ThrowIfNullOrEmpty(secret);

                encoding ??= System.Text.Encoding.UTF8;

                var plaintext = encoding.GetBytes(text);
                var encryptedData = new byte[FORMAT_VERSION_LENGTH + NONCE_LENGTH + plaintext.Length + TAG_LENGTH];
                encryptedData[0] = FORMAT_VERSION;

                // These spans are views into encryptedData, so the AES-GCM call writes the
                // ciphertext and tag directly into the returned array.
                var nonce = encryptedData.AsSpan(FORMAT_VERSION_LENGTH, NONCE_LENGTH);
                var ciphertext = encryptedData.AsSpan(FORMAT_VERSION_LENGTH + NONCE_LENGTH, plaintext.Length);
                var tag = encryptedData.AsSpan(FORMAT_VERSION_LENGTH + NONCE_LENGTH + plaintext.Length, TAG_LENGTH);

                RandomNumberGenerator.Fill(nonce);

                // The derived key lives on the stack and is zeroed in the finally block even when
                // encryption throws.
                Span<byte> keySpan = stackalloc byte[KEY_LENGTH];
                DeriveKey(secret, encoding, keySpan);

                try
                {
                    using System.Security.Cryptography.AesGcm aesGcm = new(keySpan, TAG_LENGTH);
                    aesGcm.Encrypt(nonce, plaintext, ciphertext, tag, GetAuthenticatedDataBytes(FORMAT_VERSION, associatedData, encoding));
                }
                finally
                {
                    CryptographicOperations.ZeroMemory(keySpan);
                }

                return encryptedData;
            }

            /// <summary>
            /// Returns false for null or short data, an unknown version byte, or failed
            /// authentication. A null or empty secret throws ArgumentException instead.
            /// </summary>
            public bool TryDecrypt(byte[] encryptedData, string secret, [NotNullWhen(true)] out string? text, string? associatedData = null, System.Text.Encoding? encoding = null)
            {
                ArgumentException.ThrowIfNullOrEmpty(secret);

                text = null;

                // 29 bytes is the smallest valid input and holds an empty plaintext.
                if (encryptedData == null || encryptedData.Length < (FORMAT_VERSION_LENGTH + NONCE_LENGTH + TAG_LENGTH))
                {
                    return false;
                }

                var formatVersion = encryptedData[0];
                if (formatVersion != FORMAT_VERSION)
                {
                    return false;
                }

                encoding ??= System.Text.Encoding.UTF8;

                // Example: 34 bytes of input leave 34 − 1 − 12 − 16 = 5 plaintext bytes.
                var plaintextLength = encryptedData.Length - FORMAT_VERSION_LENGTH - NONCE_LENGTH - TAG_LENGTH;
                var nonce = encryptedData.AsSpan(FORMAT_VERSION_LENGTH, NONCE_LENGTH);
                var ciphertext = encryptedData.AsSpan(FORMAT_VERSION_LENGTH + NONCE_LENGTH, plaintextLength);
                var tag = encryptedData.AsSpan(FORMAT_VERSION_LENGTH + NONCE_LENGTH + plaintextLength, TAG_LENGTH);
                var plaintext = new byte[plaintextLength];

                Span<byte> keySpan = stackalloc byte[KEY_LENGTH];
                DeriveKey(secret, encoding, keySpan);

                try
                {
                    using System.Security.Cryptography.AesGcm aesGcm = new(keySpan, TAG_LENGTH);
                    // The tag is checked against the ciphertext and the associated data. A wrong
                    // secret, a different associatedData or encoding, or any changed byte raises
                    // CryptographicException, which becomes false.
                    aesGcm.Decrypt(nonce, ciphertext, tag, plaintext, GetAuthenticatedDataBytes(formatVersion, associatedData, encoding));
                }
                catch (CryptographicException)
                {
                    return false;
                }
                finally
                {
                    CryptographicOperations.ZeroMemory(keySpan);
                }

                text = encoding.GetString(plaintext);
                return true;
            }

            /// <summary>
            /// Runs HKDF over SHA-256 with no salt and a fixed info label to fill the 32-byte key.
            /// The same secret and encoding always give the same key, so the nonce is the only part
            /// that varies per message. The encoded secret bytes are zeroed afterwards.
            /// </summary>
            private static void DeriveKey(string secret, System.Text.Encoding encoding, Span<byte> keySpan)
            {
                var secretBytes = encoding.GetBytes(secret);

                HKDF.DeriveKey(
                    HashAlgorithmName.SHA256,
                    secretBytes,
                    keySpan,
                    salt: default,
                    info: KEY_DERIVATION_INFO);

                CryptographicOperations.ZeroMemory(secretBytes);
            }

            /// <summary>
            /// Prefixes the version byte to the associated data so the tag also covers it. Null and
            /// empty associatedData both produce just the version byte, so either one decrypts data
            /// made with the other.
            /// </summary>
            private static byte[] GetAuthenticatedDataBytes(byte formatVersion, string? associatedData, System.Text.Encoding encoding)
            {
                if (string.IsNullOrEmpty(associatedData))
                {
                    return [formatVersion];
                }

                var associatedDataBytes = new byte[FORMAT_VERSION_LENGTH + encoding.GetByteCount(associatedData)];
                associatedDataBytes[0] = formatVersion;
                encoding.GetBytes(associatedData.AsSpan(), associatedDataBytes.AsSpan(FORMAT_VERSION_LENGTH));

                return associatedDataBytes;
            }
        }

        /// <summary>
        /// Provides token obfuscation and unobfuscation using a keyed Feistel network and keyed integrity tag.
        /// <para/>
        /// The transformation is reversible for a specific key and kind and is not intended as encryption.
        /// Tampered tokens are rejected because they no longer match the expected integrity tag for specific key.
        /// </summary>
        /// <remarks>
        /// Algorithm overview:
        /// 1. Converts Crockford Base32 token chars (10 chars) to a 50-bit integer.
        /// 2. Runs a 6-round 25/25 Feistel network over that integer with keyed PRF rounds.
        /// 3. Uses PRF tags (rounds marked as tag rounds) to hide counter within the payload.
        /// 4. Verifies tag on decode before returning the original counter.
        ///
        /// Properties:
        /// - Reversible: same key + kind decodes to the original counter.
        /// - Tamper-resistant: modified tokens are rejected by tag verification.
        /// - Not encryption: intended for identifier obfuscation/tokenization.
        /// </remarks>
        public sealed class OpaqueToken
        {
            public static OpaqueToken Default { get; } = new();

            private OpaqueToken()
            {
            }

            /// <summary>
            /// Gets token length in Crockford Base32 chars.
            /// </summary>
            public static int TokenLength => TOKEN_LENGTH;

            /// <summary>
            /// Encodes counter into opaque token.
            /// </summary>
            public string Encode(byte kind, uint id, in ReadOnlySpan<byte> key)
            {
                // Places the 18-bit tag above the 32-bit id, so the counter fits within 50 bits
                // before the Feistel permutation. Writes 5 bits per character from the last
                // character to the first, so the last character holds the lowest bits. A key of
                // invalid length throws ArgumentException from GetState.
                var state = GetState(key);
                var counter = (ComputeTag(state, kind, id) << ID_BITS) | id;

                var block = RunFeistel(state, counter, kind, encrypt: true);
                return string.Create(TOKEN_LENGTH, block, (tokenSpan, value) =>
                {
                    for (var i = TOKEN_LENGTH - 1; i >= 0; i--)
                    {
                        tokenSpan[i] = ALPHABET[(int)(value & 0x1FUL)];
                        value >>= 5;
                    }
                });
            }

            /// <summary>
            /// Decodes and verifies an opaque token.
            /// </summary>
            public bool TryDecode(byte kind, in ReadOnlySpan<char> token, in ReadOnlySpan<byte> key, out uint id)
            {
                // A wrong length, a character outside the alphabet, or a tag mismatch returns
                // false with id set to 0. A key of invalid length throws rather than returning
                // false.
                id = 0;
                if (token.Length != TokenLength)
                {
                    return false;
                }

                ulong block = 0;
                foreach (var ch in token)
                {
                    // Characters at or above 128 fall outside the table. Unmapped entries hold
                    // 255, which fails the range check below.
                    var value = ch < REVERSE_TABLE_LENGTH ? REVERSE_TABLE[ch] : INVALID_INDEX;
                    if (value > 31)
                    {
                        return false;
                    }

                    // 10 characters × 5 bits fill exactly the 50-bit block.
                    block = (block << 5) | value;
                }

                var state = GetState(key);
                var counter = RunFeistel(state, block, kind, encrypt: false);
                // The low 32 bits are the id and the next 18 bits the tag. A changed token almost
                // never reproduces the tag computed from its decoded id.
                var decodedId = (uint)(counter & ID_MASK);
                var actualTag = (counter >> ID_BITS) & TAG_MASK;
                var expectedTag = ComputeTag(state, kind, decodedId);
                if (actualTag != expectedTag)
                {
                    return false;
                }

                id = decodedId;
                return true;
            }

            /// <summary>
            /// Validates supported key sizes.
            /// </summary>
            public static bool IsKeyValid(in ReadOnlySpan<byte> key)
            {
                var keyLength = key.Length;
                return keyLength == AES_BLOCK_LENGTH || keyLength == ID_BITS;
            }

            /// <summary>
            /// Each thread gets its own cache because State holds mutable Input and Output buffers
            /// and an ICryptoTransform that are used without locking. The dictionary is created
            /// lazily in GetState, because a ThreadStatic initializer would run on only one thread.
            /// </summary>
            [ThreadStatic]
            private static Dictionary<ulong, State>? _statesByKey;

            private static State GetState(in ReadOnlySpan<byte> key)
            {
                if (!IsKeyValid(key))
                {
                    throw new ArgumentException("The key must be 16 or 32 bytes long.", nameof(key));
                }

                // Computes a 64-bit xor-then-multiply fingerprint with the FNV constants. It only
                // serves as a lookup key: a match is confirmed by comparing the full key, and on a
                // collision the cached entry is replaced.
                var keyFingerprint = FNV_OFFSET_BASIS;
                foreach (var value in key)
                {
                    keyFingerprint ^= value;
                    keyFingerprint *= FNV_PRIME;
                }

                var statesByKey = _statesByKey ??= [];
                if (statesByKey.TryGetValue(keyFingerprint, out var state) && key.SequenceEqual(state.Key))
                {
                    return state;
                }

                // Copies the key so that later changes to the caller's buffer cannot alter the
                // cached state.
                state = State.Create(key.ToArray());
                statesByKey[keyFingerprint] = state;
                return state;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static ulong ComputeTag(State state, byte kind, uint id)
            {
                // Uses round number 255, which lies outside the Feistel rounds 0–5, so the tag is
                // computed separately from the permutation, then masks it to 18 bits.
                return RunPseudoRandomFunction(state, kind, TAG_ROUND, id) & TAG_MASK;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static ulong RunPseudoRandomFunction(State state, byte kind, byte round, ulong value)
            {
                // Builds a 16-byte block with kind at byte 0, round at byte 1, bytes 2–7 left at
                // zero, and value little-endian in bytes 8–15, then encrypts it. The first 8
                // output bytes are the PRF result, which callers mask to the width they need.
                var block = state.Input;
                block[0] = kind;
                block[1] = round;
                BinaryPrimitives.WriteUInt64LittleEndian(block.AsSpan(AES_BLOCK_LENGTH / 2), value);
                _ = state.Transform.TransformBlock(block, 0, AES_BLOCK_LENGTH, state.Output, 0);

                return BinaryPrimitives.ReadUInt64LittleEndian(state.Output);
            }

            /// <summary>
            /// Splits the 50-bit block into two 25-bit halves. Each encrypt round sets the new
            /// right half to left xor F(round, right) and moves the old right half to the left.
            /// Decrypt runs the rounds from 5 down to 0 and undoes each step. Because kind feeds F,
            /// each kind has its own permutation, and a token decoded under a different kind fails
            /// the tag check.
            /// </summary>
            private static ulong RunFeistel(State state, ulong block, byte kind, bool encrypt)
            {
                var left = (block >> HALF_BITS) & HALF_MASK;
                var right = block & HALF_MASK;

                if (encrypt)
                {
                    for (byte round = 0; round < ROUNDS; round++)
                    {
                        var @out = left ^ (RunPseudoRandomFunction(state, kind, round, right) & HALF_MASK);
                        left = right;
                        right = @out;
                    }
                }
                else
                {
                    for (var round = ROUNDS - 1; round >= 0; round--)
                    {
                        var @in = left;
                        left = right ^ (RunPseudoRandomFunction(state, kind, (byte)round, @in) & HALF_MASK);
                        right = @in;
                    }
                }

                // Recombines the halves into a 50-bit value, which is why Encode's 10 characters
                // and TryDecode's 50 bits line up.
                return (left << HALF_BITS) | right;
            }

            /// <summary>
            /// Bundles the key, its AES encryptor and the reusable one-block input and output
            /// buffers. These buffers are why a State must not be shared across threads.
            /// </summary>
            private sealed class State
            {
                private State(ICryptoTransform transform, byte[] key)
                {
                    Transform = transform;
                    Key = key;
                }

                public ICryptoTransform Transform { get; }
                public byte[] Key { get; }
                public byte[] Input { get; } = new byte[AES_BLOCK_LENGTH];
                public byte[] Output { get; } = new byte[AES_BLOCK_LENGTH];

                /// <summary>
                /// ECB mode without padding encrypts exactly one 16-byte block per call, so AES
                /// acts as a keyed function on single blocks. Only the encryptor is kept.
                /// </summary>
                public static State Create(byte[] key)
                {
                    var aes = Aes.Create();
                    aes.Key = key;
                    aes.Mode = CipherMode.ECB;
                    aes.Padding = PaddingMode.None;

                    return new(aes.CreateEncryptor(), key);
                }
            }

            /// <summary>
            /// This 32-character alphabet leaves out I, L, O and U.
            /// </summary>
            private const string ALPHABET = "0123456789ABCDEFGHJKMNPQRSTVWXYZ";
            private const byte INVALID_INDEX = byte.MaxValue;
            private const int TOTAL_BITS = 50;
            /// <summary>
            /// 50 bits give 10 characters and 25-bit halves; the tag gets 50 − 32 = 18 bits.
            /// </summary>
            private const int TOKEN_LENGTH = TOTAL_BITS / 5;
            private const int HALF_BITS = TOTAL_BITS / 2;
            private const ulong HALF_MASK = (1UL << HALF_BITS) - 1;
            private const int ROUNDS = 6;
            private const int ID_BITS = sizeof(uint) * 8;
            private const ulong ID_MASK = (1UL << ID_BITS) - 1;
            private const int TAG_BITS = TOTAL_BITS - ID_BITS;
            private const ulong TAG_MASK = (1UL << TAG_BITS) - 1;
            private const byte TAG_ROUND = byte.MaxValue;
            private const int AES_BLOCK_LENGTH = 16;
            private const int REVERSE_TABLE_LENGTH = 128;
            private const ulong FNV_OFFSET_BASIS = 0xCBF29CE484222325;
            private const ulong FNV_PRIME = 0x100000001B3;

            private static readonly byte[] REVERSE_TABLE = BuildReverseTable();

            private static byte[] BuildReverseTable()
            {
                var table = new byte[REVERSE_TABLE_LENGTH];
                Array.Fill(table, INVALID_INDEX);

                foreach (var (index, ch) in ALPHABET.Index())
                {
                    // Maps both the uppercase and lowercase form of each character, so decoding
                    // ignores case.
                    table[ch] = table[char.ToLowerInvariant(ch)] = (byte)index;
                }

                table['I'] = table['i'] = table['L'] = table['l'] = 1;
                table['O'] = table['o'] = 0;

                return table;
            }
        }
    }

    public static class Hashing
    {
        public sealed class MD5 : HashingBase
        {
            public static MD5 Default { get; } = new();

            private MD5() : base(System.Security.Cryptography.MD5.HashData)
            {
            }
        }

        public sealed class SHA1 : HashingBase
        {
            public static SHA1 Default { get; } = new();

            private SHA1() : base(System.Security.Cryptography.SHA1.HashData)
            {
            }
        }

        public sealed class SHA256 : HashingBase
        {
            public static SHA256 Default { get; } = new();

            private SHA256() : base(System.Security.Cryptography.SHA256.HashData)
            {
            }
        }

        public sealed class SHA512 : HashingBase
        {
            public static SHA512 Default { get; } = new();

            private SHA512() : base(System.Security.Cryptography.SHA512.HashData)
            {
            }
        }

        /// <summary>
        /// Wraps a one-shot HashData function. Subclasses pass in the algorithm and expose it
        /// through Default.
        /// </summary>
        public abstract class HashingBase
        {
            private readonly Func<byte[], byte[]?> _hashData;

            protected HashingBase(Func<byte[], byte[]?> hashData)
            {
                _hashData = hashData;
            }

            /// <summary>
            /// Returns hash string value.
            /// </summary>
            public string? HashToString(string text, System.Text.Encoding? encoding = null)
            {
                // Returns an uppercase hex digest, or null when HashToArray returns null.
                return ConvertToHexString(HashToArray(text, encoding));
            }

            /// <summary>
            /// Returns hash byte array.
            /// </summary>
            public byte[]? HashToArray(string text, System.Text.Encoding? encoding = null)
            {
                // Whitespace-only text counts as no input and returns null instead of a hash.
                if (string.IsNullOrWhiteSpace(text))
                {
                    return null;
                }

                var bytes = (encoding ?? System.Text.Encoding.UTF8).GetBytes(text);
                return HashToArray(bytes);
            }

            /// <summary>
            /// Returns hash string value.
            /// </summary>
            public string? HashToString(byte[] bytes)
            {
                return ConvertToHexString(HashToArray(bytes));
            }

            /// <summary>
            /// Returns hash byte array.
            /// </summary>
            public byte[]? HashToArray(byte[] bytes)
            {
                // A null or empty array returns null instead of a hash.
                return bytes == null || bytes.Length == 0 ? null : _hashData.Invoke(bytes);
            }
        }
    }

    public static class KeyedHashing
    {
        /// <summary>
        /// Matches the signature of the one-shot HMAC HashData(key, source) methods.
        /// </summary>
        public delegate byte[] KeyedHashDataDelegate(ReadOnlySpan<byte> secret, ReadOnlySpan<byte> payload);

        public sealed class HmacSHA256 : KeyedHashingBase
        {
            public static HmacSHA256 Default { get; } = new();

            private HmacSHA256() : base(System.Security.Cryptography.HMACSHA256.HashData, System.Security.Cryptography.SHA256.HashSizeInBytes)
            {
            }
        }

        public sealed class HmacSHA512 : KeyedHashingBase
        {
            public static HmacSHA512 Default { get; } = new();

            private HmacSHA512() : base(System.Security.Cryptography.HMACSHA512.HashData, System.Security.Cryptography.SHA512.HashSizeInBytes)
            {
            }
        }

        public abstract class KeyedHashingBase
        {
            private readonly KeyedHashDataDelegate _hashData;

            /// <summary>
            /// hashLength is the digest size used by Verify: 32 bytes for SHA-256 and 64 for
            /// SHA-512.
            /// </summary>
            protected KeyedHashingBase(KeyedHashDataDelegate hashData, int hashLength)
            {
                _hashData = hashData;
                HashLength = hashLength;
            }

            public int HashLength { get; }

            public string? HashToString(string secret, string text, System.Text.Encoding? encoding = null)
            {
                return ConvertToHexString(HashToArray(secret, text, encoding));
            }

            public byte[]? HashToArray(string secret, string text, System.Text.Encoding? encoding = null)
            {
                // Returns null when either string is empty. The secret and text are encoded with
                // the same encoding, which defaults to UTF-8.
                if (string.IsNullOrEmpty(secret) || string.IsNullOrEmpty(text))
                {
                    return null;
                }

                encoding ??= System.Text.Encoding.UTF8;

                ReadOnlySpan<byte> secretBytes = encoding.GetBytes(secret);
                ReadOnlySpan<byte> textBytes = encoding.GetBytes(text);

                return HashToArray(in secretBytes, in textBytes);
            }

            public byte[]? HashToArray(in ReadOnlySpan<byte> secret, in ReadOnlySpan<byte> payload)
            {
                // Unlike the string overload, this one has no empty checks, so an empty secret or
                // payload is still hashed.
                return _hashData.Invoke(secret, payload);
            }

            /// <summary>
            /// The expected hash is hex text in either case; for example, HmacSHA256 needs 64 hex
            /// characters. Odd-length or non-hex input makes FromHexString throw FormatException,
            /// which returns false.
            /// </summary>
            public bool Verify(string secret, string text, string hash, System.Text.Encoding? encoding = null)
            {
                if (string.IsNullOrEmpty(secret) || string.IsNullOrEmpty(text) || string.IsNullOrEmpty(hash))
                {
                    return false;
                }

                byte[] targetHashSpan;
                try
                {
                    targetHashSpan = Convert.FromHexString(hash);
                }
                catch (FormatException)
                {
                    return false;
                }

                encoding ??= System.Text.Encoding.UTF8;

                ReadOnlySpan<byte> secretBytes = encoding.GetBytes(secret);
                ReadOnlySpan<byte> textBytes = encoding.GetBytes(text);

                ReadOnlySpan<byte> targetHash = targetHashSpan;

                return Verify(in secretBytes, in textBytes, in targetHash);
            }

            public bool Verify(in ReadOnlySpan<byte> secret, in ReadOnlySpan<byte> payload, in ReadOnlySpan<byte> hash)
            {
                // A length check first rejects wrong-size hashes without computing the HMAC.
                if (hash.Length != HashLength)
                {
                    return false;
                }

                var sourceHashSpan = _hashData(secret, payload);
                // FixedTimeEquals takes the same time no matter where the bytes differ.
                return CryptographicOperations.FixedTimeEquals(hash, sourceHashSpan);
            }
        }
    }

    private enum CertificateKeyKinds
    {
        /// <summary>
        /// Kind of a block whose base64 body did not decode to its full expected length.
        /// </summary>
        None,
        PublicKey,
        Pkcs8,
        RsaPrivateKey,
    }
}
