/*
 * A grouping interface pairing a key with its elements, plus an internal sort direction.
 */
using System.Collections;
using System.Collections.Generic;

namespace UniLinq
{
	public interface IGrouping<TKey, TElement> : IEnumerable<TElement>, IEnumerable
	{
		TKey Key { get; }
	}

	internal enum SortDirection
	{
		Ascending = 0,
		Descending = 1,
	}
}
