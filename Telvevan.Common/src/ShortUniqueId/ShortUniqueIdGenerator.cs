using System.Buffers;
using System.Globalization;

namespace Telvevan.Common.ShortUniqueId;

/// <summary>
/// Produces padded sequential codes, random codes and timestamp stamps from one alphabet. Each
/// instance has its own counter and its own character order.
/// </summary>
public sealed class ShortUniqueIdGenerator
{
    private const int DEFAULT_LENGTH = 6;
    private const int STAMP_HEX_LENGTH = 13; // Stamp timestamp encoded as 13-digit hex
    private const int STAMP_MIN_LENGTH = 14; // 13 hex + 1 index nibble at minimum
    // Stack allocation threshold – below this we avoid GC overhead
    private const int STACKALLOC_THRESHOLD = 1024;

    #region Shared Instances
    /// <summary>
    /// The options shuffle by default, so each process gets its own alphabet order. Codes from one
    /// run will not match codes from another run.
    /// </summary>
    public static Lazy<ShortUniqueIdGenerator> SharedNumber { get; } = new(() => new ShortUniqueIdGenerator(new ShortUniqueIdOptions()
    {
        Dictionary = ShortUniqueIdDictionary.Number
    }), isThreadSafe: true);

    public static Lazy<ShortUniqueIdGenerator> SharedAlphaLower { get; } = new(() => new ShortUniqueIdGenerator(new ShortUniqueIdOptions()
    {
        Dictionary = ShortUniqueIdDictionary.AlphaLower
    }), isThreadSafe: true);

    public static Lazy<ShortUniqueIdGenerator> SharedAlphaNumberLower { get; } = new(() => new ShortUniqueIdGenerator(new ShortUniqueIdOptions()
    {
        Dictionary = ShortUniqueIdDictionary.AlphaNumLower
    }), isThreadSafe: true);
    #endregion

    /// <summary>
    /// Dictionary of characters used for encoding (default value = Alphanumeric dictionary)
    /// </summary>
    private readonly char[] _dictionary;

    /// <summary>
    /// Sequential ID counter
    /// </summary>
    private int _counter;

    /// <summary>
    /// Throws when the dictionary is null or has fewer than 2 characters, because a single symbol
    /// cannot encode numbers positionally.
    /// </summary>
    public ShortUniqueIdGenerator(ShortUniqueIdOptions options)
    {
        _counter = 0;

        if (options.Dictionary == null || options.Dictionary.Length < 2)
        {
            throw new ArgumentException("Dictionary must contain at least 2 characters.", nameof(options));
        }

        // The characters are copied first so that shuffling never reorders the caller's array.
        char[] dictionary = [.. options.Dictionary];
        if (options.Shuffle)
        {
            Random.Shared.Shuffle(dictionary.AsSpan());
        }

        _dictionary = dictionary;
    }

    /// <summary>
    ///  Returns a unique ID whose characters are padded from the beginning with the padChar.
    /// </summary>
    /// <param name="length">Padded length</param>
    /// <param name="padChar">Character to pad from start of string</param>
    /// <returns>Sequential shortener</returns>
    public string GenerateSequential(int length, char padChar = '0')
    {
        if (length < 1)
        {
            throw new InvalidOperationException("Invalid length provided");
        }

        // Subtracting 1 from the incremented value makes the first code encode 0. The increment is
        // atomic, so concurrent callers get distinct counter values.
        int currentCounter = Interlocked.Increment(ref _counter) - 1;

        char[] dict = _dictionary;
        int dictLen = dict.Length;

        // Stack-allocated digit buffer
        Span<char> digits = stackalloc char[32];
        // The 32-character buffer holds any non-negative int: in the smallest base, 2,
        // int.MaxValue needs 31 digits.
        int pos = digits.Length;

        // Convert integer → characters in `digits`, most significant first.
        int num = currentCounter;
        // The do/while emits at least one character, so a counter of 0 still yields dict[0].
        do
        {
            digits[--pos] = dict[num % dictLen];
            num /= dictLen;
        } while (num != 0);

        int digitCount = digits.Length - pos;
        // The length is a minimum and is never used to truncate. For example, an unshuffled
        // "0123456789" alphabet with counter 42 and length 5 gives "00042". A value with more
        // digits than the length comes out longer.
        int totalLen = Math.Max(digitCount, length);
        int padNeeded = totalLen - digitCount;

        if (totalLen <= STACKALLOC_THRESHOLD)
        {
            Span<char> result = stackalloc char[totalLen];
            if (padNeeded > 0)
            {
                result.Slice(0, padNeeded).Fill(padChar);
            }

            digits.Slice(pos, digitCount).CopyTo(result.Slice(padNeeded));
            return new string(result);
        }

        char[] buf = new char[totalLen];
        if (padNeeded > 0)
        {
            buf.AsSpan(0, padNeeded).Fill(padChar);
        }

        digits.Slice(pos, digitCount).CopyTo(buf.AsSpan(padNeeded));
        return new string(buf);
    }

    /// <summary>
    /// Returns a random ID. No guaranteed unique ID returned!
    /// </summary>
    /// <param name="length"></param>
    /// <returns>Random shortener</returns>
    public string GenerateRandom(int length)
    {
        if (length < 1)
        {
            throw new InvalidOperationException("Invalid length provided");
        }

        char[] dict = _dictionary;
        if (length <= STACKALLOC_THRESHOLD)
        {
            Span<char> result = stackalloc char[length];
            // Characters are drawn independently with replacement, so repeats are possible.
            // CollisionProbability estimates how often.
            Random.Shared.GetItems(dict, result);
            return new string(result);
        }

        var buf = new char[length];
        Random.Shared.GetItems(dict, buf);
        return new string(buf);
    }

    /// <summary>
    /// Returns a unique ID arranged by date timestamp and generated ID that can be converted much more easily and accurately back to Datetime
    /// </summary>
    /// <param name="length">Length of generated stamp</param>
    /// <param name="date">Source date</param>
    /// <returns>Stamp ID</returns>
    public string GenerateStamp(int length, DateTime? date = null)
    {
        // Minimum length is 13 chars (reserved for timestamp) + 1 index nibble
        if (length < STAMP_MIN_LENGTH)
        {
            throw new InvalidOperationException($"Length must be number greater than {STAMP_MIN_LENGTH}");
        }

        char[] dict = _dictionary;

        // Convert UTC DateTime to 13-digit hex string (uppercase)
        long ticksAsEpochTime = (date ?? DateTime.UtcNow).Ticks / 1000;

        // Randomly position the timestamp hex block within the padding so the
        // timestamp isn't always sitting at the very start of the string.
        int extraChars = length - STAMP_MIN_LENGTH;
        // The offset is capped at 15 because the last character stores it as one hex digit. For
        // example, length 20 gives 6 extra characters and an offset of 0 to 6.
        int rndIdx = Random.Shared.Next(Math.Min(extraChars, 15) + 1);

        if (length <= STACKALLOC_THRESHOLD)
        {
            Span<char> result = stackalloc char[length];
            WriteStamp(result, dict, ticksAsEpochTime, rndIdx, extraChars);
            return new string(result);
        }

        var buf = new char[length];
        WriteStamp(buf, dict, ticksAsEpochTime, rndIdx, extraChars);
        return new string(buf);
    }

    /// <summary>
    /// Decode a <see cref="GenerateStamp"/> result back to its original <see cref="DateTime"/>.
    /// </summary>
    /// <param name="stamp">String generated at <see cref="GenerateStamp"/></param>
    /// <returns>Parsed date</returns>
    public static DateTime ParseStamp(string stamp)
    {
        // Only the last hex digit is read, and then 13 characters are read from that offset.
        if (stamp.Length < 10)
        {
            throw new InvalidOperationException("Stamp length invalid");
        }

        ReadOnlySpan<char> stampSpan = stamp.AsSpan();
        int rndIdx = int.Parse(stampSpan[^1..], NumberStyles.HexNumber);
        long epochTime = long.Parse(stampSpan.Slice(rndIdx, STAMP_HEX_LENGTH), NumberStyles.HexNumber);

        // Multiplying by 1000 restores the tick scale, so the result is truncated to 1000-tick
        // (100 µs) steps.
        return new DateTime(epochTime * 1000);
    }

    /// <summary>
    /// Gets the number of available IDs for a set length and dictionary.
    /// </summary>
    /// <param name="length"></param>
    /// <returns>Available ID count</returns>
    private double AvailableIds(int length)
    {
        if (length < 1)
        {
            throw new InvalidOperationException("Invalid length provided");
        }

        return Math.Pow(_dictionary.Length, length);
    }

    /// <summary>
    /// sqrt(pi/2 · N) estimates how many draws are made before the first repeat. For example, 10
    /// characters and length 6 give N = 1e6 and about 1253 draws.
    /// </summary>
    private static double ApproxMaxBeforeCollision(double availableIds) =>
        Math.Round(Math.Sqrt(Math.PI / 2 * availableIds), 15);

    /// <summary>
    /// Provides an accurate approximation of the collision probability.
    /// </summary>
    /// <param name="length"></param>
    /// <returns>Probability value</returns>
    internal double CollisionProbability(int length)
    {
        double ids = AvailableIds(length);
        // Continuing that example, the result is 1253 / 1e6, which is about 0.001253.
        return Math.Round(ApproxMaxBeforeCollision(ids) / ids, 15);
    }

    /// <summary>
    /// Provides the uniqueness score.
    /// </summary>
    /// <param name="length"></param>
    /// <returns>Uniqueness value</returns>
    internal double Uniqueness(int length)
    {
        double ids = AvailableIds(length);
        double result = Math.Round(1.0 - (ApproxMaxBeforeCollision(ids) / ids), 15);
        // The result is clamped so that rounding or tiny N cannot push the score outside the range
        // 0 to 1.
        return Math.Max(0.0, Math.Min(1.0, result));
    }

    /// <summary>
    /// The layout is: rndIdx random characters, then 13 hex timestamp characters, then random
    /// characters, then one hex offset digit. The parts add up to dest.Length.
    /// </summary>
    private static void WriteStamp(
        Span<char> dest,
        char[] dictionary,
        long stampValue,
        int rndIdx,
        int lengthToGenerate)
    {
        // Write random prefix padding (skipped when rndIdx == 0, avoids dead call)
        if (rndIdx > 0)
        {
            Random.Shared.GetItems(dictionary, dest[..rndIdx]);
        }

        // Write timestamp block directly into position — TryFormat avoids string alloc
        stampValue.TryFormat(dest.Slice(rndIdx, STAMP_HEX_LENGTH), out int _, "X13");

        // Write random suffix padding (skipped when all padding was consumed by prefix)
        int suffixLen = lengthToGenerate - rndIdx;
        if (suffixLen > 0)
        {
            Random.Shared.GetItems(dictionary, dest.Slice(rndIdx + STAMP_HEX_LENGTH, suffixLen));
        }

        // Last char encodes rndIdx as single-digit hex nibble (0–F covers up to 15)
        rndIdx.TryFormat(dest[^1..], out int _, "X");
    }
}
