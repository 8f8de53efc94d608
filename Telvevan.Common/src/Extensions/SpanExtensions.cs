/*
 * Splits a character span into ranges over the original span without allocating substrings. Both
 * Split overloads feed SplitInternal, which walks the span delimiter by delimiter, lets TrimRange
 * shrink each range and decide whether it is empty, and copies the kept ranges from a pooled
 * buffer into an exact-size array. CountEdgeWhitespaces tests the two edge characters before
 * calling the counting loops.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;

namespace Telvevan.Common.Extensions;

public static class SpanExtensions
{
    public static Span<Range> Split(this ReadOnlySpan<char> span, in char delimiter, int? count = null, SpanSplitOptions options = SpanSplitOptions.None)
    {
        return span.SplitInternal(new ReadOnlySpan<char>(in delimiter), count, options);
    }

    public static Span<Range> Split(this ReadOnlySpan<char> span, in char[] delimiter, int? count = null, SpanSplitOptions options = SpanSplitOptions.None)
    {
        return span.SplitInternal(delimiter, count, options);
    }

    private static Span<Range> SplitInternal(this ReadOnlySpan<char> span, ReadOnlySpan<char> delimiters, int? count, SpanSplitOptions options)
    {
        // An empty input gives an empty span, not one empty range.
        if (span.IsEmpty)
        {
            return default;
        }

        // Implementation rule: we can't stack allocate > 1024 bytes ranges, we rent from the pool in step of 32 ranges entities
        var maxPossibleRanges = (((span.CountAny(delimiters) + 32) / 32) * 32);
        // At most one range per delimiter plus one can be produced, and rounding up to a multiple
        // of 32 covers that: 31 delimiters ask for 32, while 32 delimiters ask for 64.
        var tempRanges = ArrayPool<Range>.Shared.Rent(maxPossibleRanges);
        // With no limit the count is effectively unbounded; a count of 0 or less yields no ranges.
        count ??= int.MaxValue;
        
        var spanToseparate = span;
        var spanIndex = 0;
        var indexRanges = 0;
        while (true)
        {
            var foundIndex = spanToseparate.IndexOfAny(delimiters);
            // Reached after a trailing delimiter, so "a," gives only 0..1 and no trailing empty
            // entry.
            if (foundIndex == -1 && spanToseparate.Length <= 0)
            {
                break;
            }

            if (indexRanges >= count)
            {
                break;
            }

            // The last allowed range runs to the end of the span, so "a,b,c" with count 2 gives
            // 0..1 and 2..5.
            var currentRange = new Range(spanIndex, foundIndex == -1 || indexRanges >= count - 1 ? span.Length : spanIndex + foundIndex);
            var isEmptySpan = currentRange.Start.Value == currentRange.End.Value;
            
            // Trimming runs before the emptiness test, so whitespace-only entries count as empty
            // under RemoveEmptyEntries.
            TrimRange(in span, ref isEmptySpan, ref currentRange, options);                
            if (!isEmptySpan || ((options & SpanSplitOptions.RemoveEmptyEntries) != SpanSplitOptions.RemoveEmptyEntries))
            {
                tempRanges[indexRanges++] = currentRange;
            }

            if (foundIndex == -1)
            {
                // no match found, no need to continue
                break;
            }

            // spanIndex keeps the offset of the remaining slice within the original span.
            foundIndex += 1;
            spanIndex += foundIndex;
            spanToseparate = spanToseparate.Slice(foundIndex);
        }

        // Prepare the ranges
        var returnSpan = new Range[indexRanges];
        // The rented array may be longer than requested, so only the filled prefix is copied
        // before the array goes back to the pool.
        ReadOnlySpan<Range> temporarySpan = tempRanges.AsSpan()[..indexRanges];

        temporarySpan.CopyTo(returnSpan);
        ArrayPool<Range>.Shared.Return(tempRanges);
        return returnSpan;
    }

    /// <summary>
    /// Count whitespaces in start and end
    /// </summary>
    /// <param name="span">Input span</param>
    /// <param name="countAtStart">Whitespaces count at start</param>
    /// <param name="countAtEnd">Whitespaces count at end</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CountEdgeWhitespaces(this ReadOnlySpan<char> span, out int countAtStart, out int countAtEnd)
    {
        // Looking only at the first and last characters skips the counting loops when there can be
        // no edge whitespace.
        if (span.Length == 0 || !(char.IsWhiteSpace(span[0]) || char.IsWhiteSpace(span[^1])))
        {
            // Early exit without continue
            countAtStart = 0;
            countAtEnd = 0;
            return;
        }

        CountEdgeWhitespacesInternal(span, out countAtStart, out countAtEnd);
    }

    internal static void TrimRange(in ReadOnlySpan<char> span, ref bool isEmptySpan, ref Range currentRange, SpanSplitOptions options)
    {
        if (!isEmptySpan && ((options & SpanSplitOptions.TrimEntries) == SpanSplitOptions.TrimEntries))
        {
            // Trim the spaces, only if we have found at least 1 whitespace at start or 1 at the end
            span[currentRange].CountEdgeWhitespaces(out var countInStart, out var countInEnd);
            // With TrimEntries, splitting "a, b" on ',' turns 2..4 into 3..4 after one leading
            // space is counted.
            if ((countInStart + countInEnd) != 0)
            {
                currentRange = new(currentRange.Start.Value + countInStart, currentRange.End.Value - countInEnd);
                isEmptySpan = currentRange.Start.Value == currentRange.End.Value;
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void CountEdgeWhitespacesInternal(ReadOnlySpan<char> span, out int countAtStart, out int countAtEnd)
    {
        countAtStart = countAtEnd = 0;
        while (countAtStart < span.Length)
        {
            if (!char.IsWhiteSpace(span[countAtStart]))
            {
                break;
            }

            countAtStart++;
        }

        // Stopping at countAtStart keeps the counts from overlapping: an all-whitespace span of 3
        // gives 3 and 0, so the trimmed range becomes empty.
        for (var i = span.Length - 1; i > countAtStart; i--)
        {
            if (!char.IsWhiteSpace(span[i]))
            {
                break;
            }

            countAtEnd++;
        }
    }
}
