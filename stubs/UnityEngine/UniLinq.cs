// Stand-in for part of the Unity engine: UniLinq, Unity's own copy of LINQ to Objects. Each
// operator the game calls hands on to System.Linq; GroupBy gives UniLinq's own IGrouping.
using System;
using System.Collections;
using System.Collections.Generic;
using Linq = System.Linq.Enumerable;

namespace UniLinq {

	public interface IGrouping<TKey, TElement> : IEnumerable<TElement> {
		TKey Key { get; }
	}

	public static class Enumerable {
		sealed class Grouping<TKey, TElement> : IGrouping<TKey, TElement> {
			readonly System.Linq.IGrouping<TKey, TElement> group;

			public Grouping(System.Linq.IGrouping<TKey, TElement> group) { this.group = group; }

			public TKey Key { get { return group.Key; } }

			public IEnumerator<TElement> GetEnumerator() { return group.GetEnumerator(); }

			IEnumerator IEnumerable.GetEnumerator() { return group.GetEnumerator(); }
		}

		public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate) {
			return Linq.Where(source, predicate);
		}

		public static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector) {
			return Linq.Select(source, selector);
		}

		public static IEnumerable<TSource> Distinct<TSource>(this IEnumerable<TSource> source) { return Linq.Distinct(source); }

		/// <summary>
		/// UniLinq's OrderBy and OrderByDescending give UniLinq's own IOrderedEnumerable. These
		/// give System.Linq's, so anything chained after them is typed by System.Linq.
		/// </summary>
		public static System.Linq.IOrderedEnumerable<TSource> OrderBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector) {
			return Linq.OrderBy(source, keySelector);
		}

		public static System.Linq.IOrderedEnumerable<TSource> OrderByDescending<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector) {
			return Linq.OrderByDescending(source, keySelector);
		}

		public static IEnumerable<IGrouping<TKey, TSource>> GroupBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector) {
			return Linq.Select(Linq.GroupBy(source, keySelector), g => (IGrouping<TKey, TSource>)new Grouping<TKey, TSource>(g));
		}

		public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source) { return Linq.ToList(source); }

		public static Dictionary<TKey, TSource> ToDictionary<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector) {
			return Linq.ToDictionary(source, keySelector);
		}

		public static TSource First<TSource>(this IEnumerable<TSource> source) { return Linq.First(source); }

		public static TSource FirstOrDefault<TSource>(this IEnumerable<TSource> source) { return Linq.FirstOrDefault(source); }

		public static TSource FirstOrDefault<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate) {
			return Linq.FirstOrDefault(source, predicate);
		}

		public static TSource Last<TSource>(this IEnumerable<TSource> source) { return Linq.Last(source); }

		public static int Count<TSource>(this IEnumerable<TSource> source) { return Linq.Count(source); }

		public static int Count<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate) { return Linq.Count(source, predicate); }

		public static bool Any<TSource>(this IEnumerable<TSource> source) { return Linq.Any(source); }

		public static bool Any<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate) { return Linq.Any(source, predicate); }

		public static bool Contains<TSource>(this IEnumerable<TSource> source, TSource value) { return Linq.Contains(source, value); }
	}
}
