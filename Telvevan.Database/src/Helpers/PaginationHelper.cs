/*
 * Turns an optional pagination limit into the number of items to return.
 */
using Pagination = Telvevan.MVVM.Models.Pagination;

namespace Telvevan.Database.Helpers
{
	public static class PaginationHelper
	{
		public static Int32 GetMaxReturnedItems(Int32 maxItemsAllowed, Pagination? pagination)
		{
			return GetMaxReturnedItems(maxItemsAllowed, pagination?.Limit);
		}

		public static Int32 GetMaxReturnedItems(Int32 maxItemsAllowed, Int32? limit)
		{
			// Clamped to 1..max: with max 50, a limit of 100 or null gives 50, and a limit of 0
			// gives 1.
			return Math.Max(1, Math.Min(maxItemsAllowed, limit ?? maxItemsAllowed));
		}
	}
}
