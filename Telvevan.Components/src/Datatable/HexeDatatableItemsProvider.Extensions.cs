/*
 * Yields a window of render rows from an array, clamped to the array's bounds.
 */
using System.Runtime.CompilerServices;

namespace Telvevan.Components.Datatable;

internal static class EnumerableExtensions
{
    public static IEnumerable<HexeDatatableRenderRow<T>> TakeFrom<T>(
        this HexeDatatableRenderRow<T>[] source,
        int skipCount,
        int takeCount)
    {
        int startIndex = Math.Max(0, skipCount);
        // Length 10, skip 8, take 5 gives indexes 8 and 9.
        int endIndex = Math.Min(source.Length, takeCount + skipCount);

        for (int i = startIndex; i < endIndex; i++)
        {
            yield return source[i];
        }
    }
}
