/*
 * Keeps one reusable StringBuilder per thread. Acquire takes the cached builder, clears it and
 * empties the slot, so a nested Acquire on the same thread gets a new builder. When the cached
 * builder is too small, Acquire allocates a new one. Release puts a builder back only if its
 * capacity is at most 8 KiB, replacing any builder already cached. A builder must not be used
 * after it is released.
 */
namespace Telvevan.Common.Serialization.QueryString;

internal static class StringBuilderCache
{
    [ThreadStatic]
    private static StringBuilder? _cached;
    private const int DEFAULT_CAPACITY = 256;
    private const int MAX_RETAINED_CAPACITY = 8 * 1024;

    /// <summary>
    /// The cached builder is reused only when its capacity already covers the requested capacity.
    /// Otherwise it stays cached and a new builder is returned.
    /// </summary>
    public static StringBuilder Acquire(int capacity = DEFAULT_CAPACITY)
    {
        var builder = _cached;
        if (builder is not null && capacity <= builder.Capacity)
        {
            _cached = null;
            builder.Clear();
            return builder;
        }
        return new StringBuilder(capacity);
    }

    public static void Release(StringBuilder builder)
    {
        if (builder.Capacity <= MAX_RETAINED_CAPACITY)
            _cached = builder;
    }

    /// <summary>
    /// Takes the text before releasing, because the builder may be cleared by the next Acquire on
    /// this thread.
    /// </summary>
    public static string GetStringAndRelease(StringBuilder builder)
    {
        var result = builder.ToString();
        Release(builder);
        return result;
    }
}
