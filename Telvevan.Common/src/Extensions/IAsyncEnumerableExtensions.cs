#region

using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

#endregion

namespace Telvevan.Common.Extensions;

/// <summary>
/// Groups an async stream into lists without buffering the whole stream.
/// </summary>
public static class IAsyncEnumerableExtensions
{
	/// <summary>
	/// Divides an IAsyncEnumerable into batches with a specified batch size.
	/// </summary>
	/// <param name="source">The input IAsyncEnumerable to be divided into batches.</param>
	/// <param name="batchSize">The number of items per batch (default is 200).</param>
	/// <param name="cancellationToken"></param>
	/// <typeparam name="T">The type of elements in the IAsyncEnumerable.</typeparam> 
	/// <returns>Produces a sequence of batches, each containing a fixed number of elements.</returns>
	public static async IAsyncEnumerable<List<T>> DivideInBatchAsync<T>(this IAsyncEnumerable<T> source, int batchSize = 200, [EnumeratorCancellation] CancellationToken cancellationToken = default)
	{
		// The same list instance is yielded and then cleared, so a caller that keeps a batch past
		// the next iteration sees it emptied and refilled. Copy it if it must be retained.
		var batch = new List<T>(batchSize);

		// Cancellation is passed to the source, so it can stop between items.
		await foreach(var item in source.WithCancellation(cancellationToken))
		{
			batch.Add(item);

			// If batch size reaches the specified limit, yield and reset batch
			if(batch.Count != batchSize)
				continue;

			// Only a full batch is yielded inside the loop; with a batch size of 0 or less the
			// count never matches the size here.
			yield return batch;
			batch.Clear();
		}

		// Yield any remaining items in the batch
		if(batch.Count > 0)
		{
			// The last batch holds the remainder. For example, 450 items with size 200 give
			// batches of 200, 200 and 50, and an empty source yields nothing.
			yield return batch;
		}
	}
}
