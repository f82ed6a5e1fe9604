// Stands in for UniLinq (the LINQ operators Unity ships for AOT platforms): the operators the game calls, handed on to System.Linq.
//
// Ambiguity with System.Linq: a file that imports both namespaces at the same level would see two equal
// extension methods (CS0121) and two types named Enumerable (CS0104). The one game file that names both,
// OriginalLogics/BattleLogic.cs, picks one of them with `#if UNITY_WINRT && !UNITY_EDITOR`, so only
// System.Linq is ever imported there; the other 47 files import UniLinq alone. The plain solution is
// therefore to give UniLinq the same names and shapes as System.Linq and keep the two apart, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Linq = System.Linq.Enumerable;

namespace UniLinq
{
	public static class Enumerable
	{
		public static IEnumerable<int> Range(int start, int count)
		{
			return Linq.Range(start, count);
		}

		public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
		{
			return Linq.Where(source, predicate);
		}

		public static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
		{
			return Linq.Select(source, selector);
		}

		public static IOrderedEnumerable<TSource> OrderBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			return Linq.OrderBy(source, keySelector);
		}

		public static IOrderedEnumerable<TSource> OrderByDescending<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			return Linq.OrderByDescending(source, keySelector);
		}

		public static IOrderedEnumerable<TSource> ThenBy<TSource, TKey>(this IOrderedEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			return Linq.ThenBy(source, keySelector);
		}

		public static IOrderedEnumerable<TSource> ThenByDescending<TSource, TKey>(this IOrderedEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			return Linq.ThenByDescending(source, keySelector);
		}

		// `group x by key` in a query: the groups are UniLinq.IGrouping (the game's own UniLinqTypes.cs).
		public static IEnumerable<IGrouping<TKey, TSource>> GroupBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			foreach (System.Linq.IGrouping<TKey, TSource> group in Linq.GroupBy(source, keySelector))
			{
				yield return new Grouping<TKey, TSource>(group);
			}
		}

		public static IEnumerable<TSource> Intersect<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
		{
			return Linq.Intersect(first, second);
		}

		public static IEnumerable<TSource> Take<TSource>(this IEnumerable<TSource> source, int count)
		{
			return Linq.Take(source, count);
		}

		public static bool Contains<TSource>(this IEnumerable<TSource> source, TSource value)
		{
			return Linq.Contains(source, value);
		}

		public static int Count<TSource>(this IEnumerable<TSource> source)
		{
			return Linq.Count(source);
		}

		public static int Count<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
		{
			return Linq.Count(source, predicate);
		}

		public static int Sum<TSource>(this IEnumerable<TSource> source, Func<TSource, int> selector)
		{
			return Linq.Sum(source, selector);
		}

		public static TSource First<TSource>(this IEnumerable<TSource> source)
		{
			return Linq.First(source);
		}

		public static TSource First<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
		{
			return Linq.First(source, predicate);
		}

		public static TSource Last<TSource>(this IEnumerable<TSource> source)
		{
			return Linq.Last(source);
		}

		public static TSource ElementAt<TSource>(this IEnumerable<TSource> source, int index)
		{
			return Linq.ElementAt(source, index);
		}

		public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source)
		{
			return Linq.ToList(source);
		}

		public static TSource[] ToArray<TSource>(this IEnumerable<TSource> source)
		{
			return Linq.ToArray(source);
		}

		public static Dictionary<TKey, TElement> ToDictionary<TSource, TKey, TElement>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TElement> elementSelector)
		{
			return Linq.ToDictionary(source, keySelector, elementSelector);
		}

		class Grouping<TKey, TElement> : IGrouping<TKey, TElement>
		{
			readonly System.Linq.IGrouping<TKey, TElement> group;

			public Grouping(System.Linq.IGrouping<TKey, TElement> group)
			{
				this.group = group;
			}

			public TKey Key
			{
				get { return group.Key; }
			}

			public IEnumerator<TElement> GetEnumerator()
			{
				return group.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return group.GetEnumerator();
			}
		}
	}
}
