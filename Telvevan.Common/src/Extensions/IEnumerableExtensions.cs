#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Telvevan.Common.Helpers;

#endregion

namespace Telvevan.Common.Extensions;

/// <summary>
/// Sequence helpers for casting, grouping, batching, padding, ordering, rescaling and paging.
/// </summary>
public static class IEnumerableExtensions
{
	/// <summary>
	/// Casts each element of a sequence to a specified type using a custom `CastToHelper` for transformation.
	/// </summary>
	/// <param name="source">The input sequence to transform.</param>
	/// <typeparam name="TSource">The type of elements in the source sequence.</typeparam>
	/// <typeparam name="TCast">The target type to which each element will be cast.</typeparam>
	/// <returns>An IEnumerable<typeparamref name="TCast"/> containing the transformed elements.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static IEnumerable<TCast> CastTo<TSource, TCast>(this IEnumerable<TSource> source)
	{
		// Conversion is deferred, so each element is cast only when it is enumerated.
		foreach(var item in source)
			yield return CastToHelper<TCast>.From<TSource>(item);
	}

	/// <summary>
	/// Groups elements of a sequence by a specified key selector function and returns them in a dictionary.
	/// </summary>
	/// <param name="source">The collection whose elements are grouped and transformed into a list.</param>
	/// <param name="keySelector">A function to extract a key from each element.</param>
	/// <typeparam name="TSource">The type of elements in the source collection.</typeparam>
	/// <typeparam name="TKey">The type of the keys used for grouping.</typeparam>
	/// <returns>An IDictionary<TKey, List<TSource>> where each key maps to a list of items.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Dictionary<TKey, List<TSource>> GroupByDictionary<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		=> source.GroupBy(keySelector).ToDictionary(group => group.Key, group => group.ToList());

	/// <summary>
	/// Groups elements of a sequence by a specified key selector function and returns them in a dictionary.
	/// </summary>
	/// <param name="source">The source collection whose elements are grouped and transformed.</param>
	/// <param name="keySelector">A function to extract a key from each element.</param>
	/// <param name="valueSelector">A function to extract a value from each element.</param>
	/// <typeparam name="TSource">The type of elements in the source collection.</typeparam>
	/// <typeparam name="TKey">The type of the keys used for grouping.</typeparam>
	/// <typeparam name="TElement">The type of the selected element values.</typeparam>
	/// <returns>An IDictionary<TKey, List<TElement>> containing the grouped elements.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Dictionary<TKey, List<TElement>> GroupByDictionary<TSource, TKey, TElement>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TElement> valueSelector)
		=> source.GroupBy(keySelector).ToDictionary(group => group.Key, group => group.Select(valueSelector).ToList());

	/// <summary>
	/// Groups elements of a sequence by a specified key selector and returns them as an array.
	/// </summary>
	/// <param name="source">An IEnumerable<TSource> whose elements are grouped by the key selector.</param>
	/// <param name="keySelector">A function to extract a key from each element of the source.</param>
	/// <typeparam name="TSource">The type of elements in the source sequence.</typeparam>
	/// <typeparam name="TKey">The type of keys produced by the key selector function.</typeparam>
	/// <returns>An IDictionary<TKey, TSource[]> containing grouped elements where each key maps to an array of values.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Dictionary<TKey, TSource[]> GroupByDictionaryOfArray<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		=> source.GroupBy(keySelector).ToDictionary(group => group.Key, group => group.ToArray());

	/// <summary>
	/// Groups elements of a sequence by a specified key function and transforms them into a dictionary of arrays.
	/// </summary>
	/// <param name="source">Input sequence of items to be grouped.</param>
	/// <param name="keySelector">Function that extracts the grouping key from each element.</param>
	/// <param name="valueSelector">Function that extracts the value from each element in a group.</param>
	/// <typeparam name="TSource">Type of the input sequence items.</typeparam>
	/// <typeparam name="TKey">Type of the grouping key.</typeparam>
	/// <typeparam name="TElement">Type of the extracted element values.</typeparam>
	/// <returns>A dictionary mapping each key to an array of values extracted from the group.</returns>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Dictionary<TKey, TElement[]> GroupByDictionaryOfArray<TSource, TKey, TElement>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TElement> valueSelector)
		=> source.GroupBy(keySelector).ToDictionary(group => group.Key, group => group.Select(valueSelector).ToArray());

	/// <summary>
	/// Divides an IEnumerable into batches with a specified batch size.
	/// </summary>
	/// <param name="source">The input IEnumerable to be divided into batches.</param>
	/// <param name="batchSize">The number of items per batch (default is 200).</param>
	/// <typeparam name="T">The type of elements in the IEnumerable.</typeparam> 
	/// <returns>Produces a sequence of batches, each containing a fixed number of elements.</returns>
	public static IEnumerable<IEnumerable<T>> DivideInBatch<T>(this IEnumerable<T> source, int batchSize = 200)
	{
		// The null check runs only on first enumeration, because this is an iterator method.
		ArgumentNullException.ThrowIfNull(source);

		// Each batch re-enumerates the source from the start through Skip/Take, so a lazy source
		// is evaluated again per batch and its cost grows with the batch index.
		var batchIndex = 0;
		IEnumerable<T> batch;
		// Any() enumerates the batch once and the caller enumerates it again, so a source with
		// side effects runs them twice.
		while((batch = source.Skip(batchIndex * batchSize).Take(batchSize)).Any())
		{
			// Batches are lazy views. Their contents are read when enumerated, not when yielded.
			yield return batch;
			batchIndex++;
		}
	}

	/// <summary>
	///   Fill a sequence with elements of value, up to number of elements specified by 'count' parameter
	/// </summary>
	/// <typeparam name="T">The element type.</typeparam>
	/// <param name="source">An System.Collections.Generic.IEnumerable<T> to return values.</param>
	/// <param name="element"></param>
	/// <param name="count">Fill until the number of elements of the list reaches this value</param>
	/// <returns>
	///   An System.Collections.Generic.IEnumerable<T> containing the filled items of the input sequence.
	/// </returns>
	public static IEnumerable<T> FillTo<T>(this IEnumerable<T> source, T element, int count = 200)
	{
		// Counting may enumerate the whole source once when the count is not cheaply available,
		// before it is enumerated again by the caller.
		int numberOfItem; if (!source.TryGetNonEnumeratedCount(out numberOfItem))
				   numberOfItem = source.Count();

		// A sequence that already has count or more items is returned unchanged and is never
		// truncated.
		if(numberOfItem >= count)
			return source;

		// The remaining number of fillers is computed here; for example, 3 items with count 5 adds
		// 2 copies of element.
		count -= numberOfItem;

		return source.Concat(Enumerable.Range(1, count).Select(i => element));
	}

	/// <summary>
	/// Orders a sequence of elements based on specified order expressions and returns an ordered sequence.
	/// </summary>
	/// <param name="source">The source collection to be ordered.</param>
	/// <param name="orderByExpressions">A list of tuples containing the expression and order (descending if true). The key selection expressions for ordering the elements.</param>
	/// <typeparam name="TSource">The type of elements in the source sequence.</typeparam>
	/// <returns>An ordered sequence of the input elements according to the specified criteria.</returns>
	public static IEnumerable<TSource> OrderByExpressions<TSource>(this IEnumerable<TSource> source, List<(Func<TSource, object> expr, bool order)> orderByExpressions)
	{
		// An empty list of keys leaves the source in its original order.
		if(orderByExpressions.Count == 0)
			return source;

		// The first key starts the ordering and the later keys refine it, so list order sets
		// priority.
		var notFirstOne = false;
		IOrderedEnumerable<TSource> result = null;

		foreach(var (expr, order) in orderByExpressions)
		{
			if(!notFirstOne)
			{
				// A true flag sorts descending and a false flag sorts ascending.
				result = order switch
				         {
					         false => source.OrderBy(expr),
					         true => source.OrderByDescending(expr)
				         };
			}
			else
			{
				result = order switch
				         {
					         false => result.ThenBy(expr),
					         true => result.ThenByDescending(expr)
				         }
				         // Key selectors return object, so value-type keys are boxed and compared
				         // through the default comparer.
				         ;
			}

			notFirstOne = true;
		}

		// Ordering is deferred until enumeration, so the keys run on the source at that time.
		return result.AsEnumerable();
	}

	/// <summary>
	///   Scaling all items of a sequence between 0 and 1, by dividing the difference between each item and the smallest value by the range of the values
	/// </summary>
	/// <typeparam name="T">The element type</typeparam>
	/// <param name="source">An System.Collections.Generic.IEnumerable<T> to return values</param>
	/// <param name="valueSelector"></param>
	/// <param name="setter"></param>
	/// <returns>An System.Collections.Generic.IEnumerable<T> containing the rescaled items of the input sequence</returns>
	public static IEnumerable<T> MinMaxRescaling<T>(this IEnumerable<T> source, Func<T, decimal> valueSelector, Action<T, decimal> setter)
	{
		// The source is enumerated several times here, and the setter changes items in place, so
		// it suits materialized collections of reference types.
		if(!source.Any())
			return source;

		var max = source.Max(valueSelector);
		var min = source.Min(valueSelector);

		// When all values are equal the range is zero and nothing is rescaled, which avoids
		// dividing by zero. Items keep their original values.
		if(max == min)
			return source;

		foreach(var item in source)
		{
			var value = valueSelector.Invoke(item);
			// For example, values 10, 15 and 20 become 0, 0.5 and 1.
			var resValue = (value - min) / (max - min);

			// The source is mutated in place and returned for chaining.
			setter.Invoke(item, resValue);
		}

		return source;
	}

	/// <summary>
	/// Rescale a value between 0 and 1
	/// </summary>
	/// <typeparam name="T">The element type</typeparam>
	/// <param name="source">An System.Collections.Generic.IEnumerable<T> to return values</param>
	/// <param name="valueSelector"></param>
	/// <param name="value"></param>
	/// <returns></returns>
	public static decimal MinMaxRescaleValue<T>(this IEnumerable<T> source, Func<T, decimal> valueSelector, decimal value)
	{
		// Returns 0 for an empty source or a zero range instead of dividing by zero.
		if(!source.Any())
			return 0;

		var max = source.Max(valueSelector);
		var min = source.Min(valueSelector);

		if(max == min)
			return 0;

		// The value is not clamped, so values outside min..max give results below 0 or above 1.
		return (value - min) / (max - min);
	}

	/// <summary>
	///   Paginate the elements with sequential index so that they a suitable for the page
	/// </summary>
	/// <typeparam name="TSource">The element type</typeparam>
	/// <param name="source">An System.Collections.Generic.IEnumerable<T> to return values</param>
	/// <param name="page">The page used to paginate the source before being used to display a grid for example</param>
	/// <param name="limit">Maximum number of items per page</param>
	/// <param name="overscan">Number of items each side to be visible past the range. This allows you to create smooth scrolling</param>
	/// <returns>
	///   An System.Collections.Generic.IEnumerable<TSource> containing all the items of
	///   the input sequences but with a sequential index that would be a suitable
	///   assessment for a service that the presentation layer can consume
	///   for example using virtualizer to display grid of data
	/// </returns>
	public static IEnumerable<TSource> Paginate<TSource>(this IEnumerable<TSource> source, int page, int limit, int? overscan = null)
	{
		// The page is zero-based: page 2 with limit 10 skips 20 items.
		var numberOfItem = limit;
		var skipItem = page * numberOfItem;

		if(overscan.HasValue)
		{
			// Overscan widens the window on both sides. Page 2, limit 10 and overscan 3 skips 17
			// and takes 16, and the start is clamped at 0 for the first page.
			skipItem = Math.Max(0, skipItem - overscan.Value);
			numberOfItem = numberOfItem + (overscan.Value * 2);
		}

		// Deferred, so the window is applied when the result is enumerated.
		return source.Skip(skipItem).Take(numberOfItem);
	}

	/// <summary>
	/// Set the specified action to each item of the sequences
	/// </summary>
	/// <param name="source"></param>
	/// <param name="action"></param>
	/// <typeparam name="TSource"></typeparam>
	/// <returns></returns>
	public static IEnumerable<TSource> ForEachEnumerable<TSource>(this IEnumerable<TSource> source, Action<TSource> action) where TSource : class
		=> source.Select(item =>
		                 {
			                 // The action runs lazily on each enumeration, once per item per pass,
			                 // and not at all if the result is never enumerated.
			                 action(item);
			                 return item;
		                 });
}
