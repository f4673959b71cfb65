using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using Devart.ComponentModel.Properties;

namespace Devart.ComponentModel.Extensions
{
	/// <summary>
	/// Extension methods
	/// </summary>
	public static class EnumerableExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> self, Action<T> action)
		{
			Argument.VerifyNotNull(self, "self");
			Argument.VerifyNotNull(action, "action");

			foreach (var item in self)
			{
				action(item);
			}
		}

		public static string JoinNames<T>(this IEnumerable<T> self, string format = "{0}", GetNameDelegate<T> nameGetter = null, int limit = 5)
		{
			Argument.VerifyNotNull(self, "self");
			Argument.VerifyNotNull(format, "format");

			// Uses the cheap collection count when available. Otherwise Count() enumerates self
			// once more, as do the names query below.
			var count = self.GetCollectionCount() ?? self.Count();
			// A null nameGetter result also falls back to ToString of the item.
			var names = self.Select(item => string.Format(format, nameGetter?.Invoke(item) ?? item.ToString()));
			if (count == 0)
				return string.Empty;
			if (count == 1)
				return names.Single();

			#region Создаем строку
			var sb = new StringBuilder(20);
			// With count at or below limit, all names but the last are joined and the last goes
			// into the Resources.AndItem format. With 3 names, take is 2 and last is the third
			// name.
			var take = count <= limit ? count - 1 : limit;

			string last, remain;

			if (count <= limit)
			{
				last = names.Last();
				remain = Resources.AndItem;
			}
			else
			{
				// Over the limit, last holds the number of hidden items. With 7 names and limit 5,
				// the first 5 names are joined and "2" is formatted into Resources.AndNMore.
				last = (count - take).ToString();
				remain = Resources.AndNMore;
			}

			sb.Append(string.Join(", ", names.Take(take))).Append(" ").AppendFormat(remain, last);
			#endregion
			return sb.ToString();
		}

		public static IEnumerable<T> Merge<T>(this IEnumerable<T> self, IEnumerable<T> collection, IComparer<T> mergeComparer = null, IEqualityComparer<T> equalityComparer = null)
		{
			Argument.VerifyNotNull(self, "self");
			Argument.VerifyNotNull(collection, "collection");
			// When either side is empty, the other is returned as is, without sorting or removing
			// duplicates. Only merges of two non-empty inputs go through MergeInternal.
			return self.Any()
					? collection.Any()
						? self.MergeInternal(collection, mergeComparer ?? Comparer<T>.Default, equalityComparer)
						: self
					: collection;
		}
		
		public static bool SequenceEqual(this IEnumerable self, IEnumerable collection, IEqualityComparer comparer = null)
		{
			if (ReferenceEquals(self, collection))
				return true;
			if (self == null || collection == null)
				return false;

			var selfCount = self.GetCollectionCountIfApplicable();
			var collectionCount = collection.GetCollectionCountIfApplicable();
			// A length mismatch short-circuits only when both sides are ICollection. Otherwise
			// elements are compared one by one.
			if ((!selfCount.HasValue) || (!collectionCount.HasValue) || collectionCount.Value == selfCount.Value)
				return self.OfType<object>().SequenceEqual(collection.OfType<object>(), comparer == null ? null : new CustomEqualityComparer(comparer));
			return false;
		}

		/// <summary>
		/// Determines whether two sequences contain equal elements in any order.
		/// </summary>
		/// <param name="self">An <see cref="T:IEnumerable"/> to compare to <paramref name="collection"/>.</param>
		/// <param name="collection">An <see cref="T:IEnumerable"/> to compare to the first sequence.</param>
		/// <returns>True if the two source sequences are equal, false otherwise.</returns>
		public static bool ScrambledEquals(this IEnumerable self, IEnumerable collection)
		{
			// OfType<object> drops nulls, so this overload ignores null elements.
			return self.OfType<object>().ScrambledEquals(collection.OfType<object>());
		}

		/// <summary> Determines whether two sequences contain equal elements in any order. </summary>
		/// <typeparam name="T">The <see cref="System.Type"/> enumerated by the collections.</typeparam>
		/// <param name="self">An <see cref="T:IEnumerable{T}"/> to compare to <paramref name="collection"/>.</param>
		/// <param name="collection">An <see cref="T:IEnumerable{T}"/> to compare to the first sequence.</param>
		/// <returns> True if the two source sequences are equal, false otherwise. </returns>
		public static bool ScrambledEquals<T>(this IEnumerable<T> self, IEnumerable<T> collection)
		{
			// Reference equality covers the case where both arguments are null.
			if (ReferenceEquals(self, collection))
				return true;
			if (self == null || collection == null)
				return false;

			// Dictionary keys cannot be null, so nulls are tallied in j instead. j goes up for
			// each null in self and down for each null in collection.
			var lookUp = new Dictionary<T, int>();

			var j = 0;

			foreach (var item in self)
			{
				if (ReferenceEquals(item, null))
				{
					j++;
					continue;
				}
				if (lookUp.ContainsKey(item))
				{
					lookUp[item]++;
				}
				else
				{
					lookUp.Add(item, 1);
				}
			}

			foreach (var item in collection)
			{
				if (ReferenceEquals(item, null))
				{
					j--;
					continue;
				}

				// An item in collection that never appeared in self fails at once. Surplus counts
				// are caught by the final check.
				if (lookUp.ContainsKey(item))
				{
					lookUp[item]--;
				}
				else
				{
					return false;
				}
			}
			// Equal means every non-null item count and the null count balance to zero. For
			// example, {a,a,null} against {a,null,a} gives a:0 and j:0, so the result is true.
			return j == 0 && lookUp.Values.All(c => c == 0);
		}

		/// <summary>
		/// Determines whether the source sequence’s items match the items in the head of the collection specified.
		/// </summary>
		/// <param name="self">An <see cref="T:IEnumerable"/> to compare to <paramref name="collection"/>.</param>
		/// <param name="collection">The collection of items to compare with the items of the first collection passed in.</param>
		/// <returns></returns>
		public static bool StartsWith(this IEnumerable self, IEnumerable collection, IEqualityComparer comparer = null)
		{
			Argument.VerifyNotNull(self, "self");
			Argument.VerifyNotNull(collection, "collection");

			var selfCount = self.GetCollectionCountIfApplicable();
			var collectionCount = collection.GetCollectionCountIfApplicable();
			// A head longer than a known source length fails early. OfType<object> drops nulls
			// before comparing.
			return (!selfCount.HasValue) || (!collectionCount.HasValue) || collectionCount.Value <= selfCount.Value ? SequenceReallyStartsWith(self.OfType<object>(), collection.OfType<object>(), comparer == null ? null : new CustomEqualityComparer(comparer)) : false;
		}

		/// <summary>
		/// Determines whether the source sequence’s items match the items in the head of the collection specified.
		/// </summary>
		/// <typeparam name="T">The <see cref="System.Type"/> enumerated by the collections.</typeparam>
		/// <param name="self">An <see cref="T:IEnumerable{T}"/> to compare to <paramref name="collection"/>.</param>
		/// <param name="collection">The collection of items to compare with the items of the first collection passed in.</param>
		/// <returns></returns>
		public static bool StartsWith<T>(this IEnumerable<T> self, IEnumerable<T> collection, IEqualityComparer<T> comparer = null)
		{
			Argument.VerifyNotNull(self, "self");
			Argument.VerifyNotNull(collection, "collection");

			var selfCount = self.GetCollectionCount();
			var collectionCount = collection.GetCollectionCount();
			// The early length check applies only when both counts are known.
			return (!selfCount.HasValue) || (!collectionCount.HasValue) || collectionCount.Value <= selfCount.Value ? SequenceReallyStartsWith(self, collection, comparer) : false;
		}

		/// <summary>
		/// Determines whether the source sequence contains the items of the collection specified as a contiguous run.
		/// </summary>
		public static bool ContainsSequence<T>(this IEnumerable<T> self, IEnumerable<T> collection, IEqualityComparer<T> comparer = null)
		{
			Argument.VerifyNotNull(self, "self");
			Argument.VerifyNotNull(collection, "collection");
			return self.SequenceContains(collection, comparer);
		}

		/// <summary>
		/// Determines whether the source sequence contains the items of the collection specified as a contiguous run.
		/// </summary>
		public static bool ContainsSequence(this IEnumerable self, IEnumerable collection, IEqualityComparer comparer = null)
		{
			Argument.VerifyNotNull(self, "self");
			Argument.VerifyNotNull(collection, "collection");
			// Cast keeps null elements, unlike the OfType used in SequenceEqual and StartsWith.
			return self.Cast<object>().SequenceContains(collection.Cast<object>(), comparer == null ? null : new CustomEqualityComparer(comparer));
		}

		/// <summary> Determines whether the source sequence contains the items of the collection specified in the same order.</summary>
		/// <typeparam name="T">The <see cref="System.Type"/> enumerated by the collections.</typeparam>
		/// <param name="self">An <see cref="T:IEnumerable{T}"/> to compare to <paramref name="collection"/>.</param>
		/// <param name="collection">The collection of items to compare with the items of the first collection passed in.</param>
		/// <param name="comparer">The comparer.</param>
		/// <returns>True if this sequence contains the specified sequence.</returns>
		public static bool ContainsInOrder<T>(this IEnumerable<T> self, IEnumerable<T> collection, IEqualityComparer<T> comparer = null)
		{
			Argument.VerifyNotNull(self, "self");
			Argument.VerifyNotNull(collection, "collection");
			return self.ContainsInOrderInternal(collection, comparer);
		}

		/// <summary> Determines whether the source sequence contains the items of the collection specified in the same order.</summary>
		/// <param name="self">An <see cref="T:IEnumerable"/> to compare to <paramref name="collection"/>.</param>
		/// <param name="collection">The collection of items to compare with the items of the first collection passed in.</param>
		/// <param name="comparer">The comparer.</param>
		/// <returns>True if this sequence contains the specified sequence.</returns>
		public static bool ContainsInOrder(this IEnumerable self, IEnumerable collection, IEqualityComparer comparer = null)
		{
			Argument.VerifyNotNull(self, "self");
			Argument.VerifyNotNull(collection, "collection");
			return self.Cast<object>().ContainsInOrderInternal(collection.Cast<object>(), comparer == null ? null : new CustomEqualityComparer(comparer));
		}

		/// <summary>Converts <paramref name="item"/> to a one-item collection.</summary>
		/// <typeparam name="T">The <see cref="T:System.Type"/> of <paramref name="item"/>.</typeparam>
		/// <param name="item">The item to convert.</param>
		/// <returns>A one-item collection containing the item.</returns>
		public static IEnumerable<T> ToEnumerable<T>(this T item)
		{
			yield return item;
		}

		/// <summary>
		/// Splits the elements of a sequence into chunks of size at most <paramref name="size"/>.
		/// </summary>
		/// <param name="self">An <see cref="T:IEnumerable{T}"/> whose elements chunk.</param>
		/// <param name="size">Maximum size of each chunk.</param>
		/// <returns>
		/// An <see cref="T:IEnumerable{T}"/> that contains the elements the input sequence split into chunks of size at
		/// most <paramref name="size"/>.
		/// </returns>
		/// <remarks>
		/// <para>
		/// Every chunk except the last will be of size <paramref name="size"/>.
		/// </para>
		/// <para>
		/// The last chunk will contain the remaining elements and may be of a smaller size.
		/// </para>
		/// </remarks>
		/// <exception cref="T:System.ArgumentNullException">
		/// <paramref name="self"/> is null.
		/// </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// <paramref name="size"/> is below 1.
		/// </exception>
		public static IEnumerable<T[]> Chunk<T>(this IEnumerable<T> self, int size)
		{
			Argument.VerifyNotNull(self, "self");
			if (size <= 0)
				throw new ArgumentOutOfRangeException("size");

			// The checks run in a separate method so they throw at call time, not on first
			// enumeration of the iterator.
			return ChunkIterator(self, size);
		}

		private static IEnumerable<T[]> ChunkIterator<T>(IEnumerable<T> self, int size)
		{
			var count = self.GetCollectionCount();
			using (var server = self.GetEnumerator())
			{
				var i = 0;
				while (server.MoveNext())
				{
					var size2 = size;
					if (count != null)
					{
						// With a known count, only the final partial chunk is sized down ahead of
						// time. For count 7 and size 3, the checks are 3>7, 6>7 and 9>7, so the
						// chunks have 3, 3 and 1 items. If the count divides evenly, every chunk
						// keeps full size.
						if (size * (i + 1) > count.Value)
							size2 = count.Value % size;
						i++;
					}
					var arr = new T[size2];
					// MoveNext has just succeeded, so every chunk holds at least one item.
					arr[0] = server.Current;
					int j;
					for (j = 1; j < arr.Length && server.MoveNext(); j++)
					{
						arr[j] = server.Current;
					}
					// When the count is unknown, or the source yields fewer items than counted,
					// the array is trimmed to the items actually read.
					if (j == arr.Length)
					{
						yield return arr;
						continue;
					}
					Array.Resize(ref arr, j);
					yield return arr;
				}
			}
		}

		/// <summary> /// Extends IEnumerable&lt;T&gt; with a cancellation check on every item.</summary>
		/// <typeparam name="T">The type of elements in the sequence.</typeparam>
		/// <param name="self">A sequence to iterate using yield return.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>A sequence of the same elements, in the same order, as long as cancellation is not requested.</returns>
		/// <exception cref="OperationCanceledException">Thrown if cancellation request is detected while processing the query.</exception>
		/// <example>foreach(var x in query.WithCancellation(cancellationToken) ...</example>
		public static IEnumerable<T> WithCancellation<T>(this IEnumerable<T> self, CancellationToken cancellationToken)
		{
			Argument.VerifyNotNull(self, "self");
			// TakeWhile stays lazy, so the token is checked as each item is pulled. The predicate
			// never stops the sequence; cancellation surfaces only as OperationCanceledException.
			return self.TakeWhile(item =>
			{
				cancellationToken.ThrowIfCancellationRequested();
				return true;
			});
		}

		/// <summary> /// Extends IEnumerable with a cancellation check on every item.</summary>
		/// <param name="self">A sequence to iterate using yield return.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>A sequence of the same elements, in the same order, as long as cancellation is not requested.</returns>
		/// <exception cref="OperationCanceledException">Thrown if cancellation request is detected while processing the query.</exception>
		/// <example>foreach(var x in query.WithCancellation(cancellationToken) ...</example>
		public static IEnumerable WithCancellation(this IEnumerable self, CancellationToken cancellationToken)
		{
			Argument.VerifyNotNull(self, "self");
			var enumerator = self.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					// Current is read before the token is checked, so an item already fetched is
					// discarded when cancellation is found.
					var item = enumerator.Current;
					cancellationToken.ThrowIfCancellationRequested();
					yield return item;
				}
			}
			finally
			{
				(enumerator as IDisposable)?.Dispose();
			}
		}

		/// <summary>
		/// Checks whether the FIRST enumerable begins with the SECOND enumerable.
		/// </summary>
		/// <param name="BASE">The enumerable to search within.</param>
		/// <param name="SEARCH">The enumerable containing the sequence to locate.</param>
		/// <param name="comparer">If specified, the equaltiy comparer to use while searching.</param>
		/// <returns></returns>
		private static bool SequenceReallyStartsWith<T>(this IEnumerable<T> BASE, IEnumerable<T> SEARCH, IEqualityComparer<T> comparer)
		{
			using (var i1 = BASE.GetEnumerator())
			using (var i2 = SEARCH.GetEnumerator())
			{
				if (comparer == null)
					comparer = EqualityComparer<T>.Default;

				// Each item of SEARCH must be matched in turn. If BASE runs out first, the result
				// is false, and an empty SEARCH always matches.
				while (i2.MoveNext())
				{
					if (!i1.MoveNext())
						return false;

					if (!comparer.Equals(i1.Current, i2.Current))
						return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Checks whether the FIRST enumerable contains the SECOND enumerable.
		/// </summary>
		/// <param name="BASE">The base.</param>
		/// <param name="SEARCH">The search enumerable.</param>
		/// <param name="comparer">If specified, the comparer to use while searching.</param>
		/// <returns></returns>
		private static bool SequenceContains<T>(this IEnumerable<T> BASE, IEnumerable<T> SEARCH, IEqualityComparer<T> comparer)
		{
			if (comparer == null)
			{
				comparer = EqualityComparer<T>.Default;
			}

			var baseCount = BASE.GetCollectionCount();
			var sequenceCount = SEARCH.GetCollectionCount();
			// Known counts let an obviously too-long search fail without enumerating. An unknown
			// count on either side falls through to a full scan.
			if ((baseCount.HasValue) && (sequenceCount.HasValue) && (baseCount.Value < sequenceCount.Value))
			{
				return false;
			}

			using (var sequenceEnumerator = BASE.GetEnumerator())
			using (var targetEnumerator = SEARCH.GetEnumerator())
			{
				// An empty search sequence is contained in any sequence.
				if (!targetEnumerator.MoveNext())
					return true;

				var target = new List<T>();
				do
				{
					target.Add(targetEnumerator.Current);
				} while (targetEnumerator.MoveNext());

				// Every partial match still in progress is tracked by its length, so overlapping
				// starts are kept. For example, searching {1,2} in {1,1,2} matches from the second 1.
				var streaks = new List<int>();
				while (sequenceEnumerator.MoveNext())
				{
					streaks.Add(0);
					var next = new List<int>();
					foreach (var streak in streaks)
					{
						if (comparer.Equals(sequenceEnumerator.Current, target[streak]))
						{
							if (streak + 1 == target.Count)
								return true;

							next.Add(streak + 1);
						}
					}
					streaks = next;
				}

				return false;
			}
		}


		/// <summary>
		/// Checks whether the FIRST enumerable contains the SECOND enumerable in order.
		/// </summary>
		/// <param name="BASE">The base enumerable.</param>
		/// <param name="SEARCH">The search enumerable.</param>
		/// <param name="comparer">The comparer, if specified.</param>
		/// <typeparam name="T">The <see cref="System.Type"/> referred to by the collections.</typeparam>
		/// <returns></returns>
		private static bool ContainsInOrderInternal<T>(this IEnumerable<T> BASE, IEnumerable<T> SEARCH, IEqualityComparer<T> comparer)
		{
			if (comparer == null)
			{
				comparer = EqualityComparer<T>.Default;
			}

			var baseCount = BASE.GetCollectionCount();
			var sequenceCount = SEARCH.GetCollectionCount();
			if ((baseCount.HasValue) && (sequenceCount.HasValue) && (baseCount.Value < sequenceCount.Value))
			{
				return false;
			}

			using (var sequenceEnumerator = BASE.GetEnumerator())
			using (var targetEnumerator = SEARCH.GetEnumerator())
			{
				// An empty search sequence is always found in order.
				if (!targetEnumerator.MoveNext())
					return true;

				while (sequenceEnumerator.MoveNext())
				{
					// The search items only need to appear in order, not next to each other. For
					// example, {1,3} is found in {1,2,3}. Each base item can match at most one
					// search item.
					if (comparer.Equals(targetEnumerator.Current, sequenceEnumerator.Current) && !targetEnumerator.MoveNext())
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Merges two collections, using the equality comparer to exclude duplicates.
		/// </summary>
		/// <typeparam name="T">The type referred to by the collections.</typeparam>
		/// <param name="self"></param>
		/// <param name="collection">The collection of items to merge.</param>
		/// <param name="mergeComparer">The comparer that defines the merge order.</param>
		/// <returns>The merged collection.</returns>
		private static IEnumerable<T> MergeInternal<T>(this IEnumerable<T> self, IEnumerable<T> collection, IComparer<T> mergeComparer, IEqualityComparer<T> equalityComparer)
		{
			// A null equalityComparer makes HashSet use the default equality for T.
			var added = new HashSet<T>(equalityComparer);
			var left = self.GetEnumerator();
			var right = collection.GetEnumerator();
			try
			{
				// Primes the right side once; Merge only calls this when both inputs are
				// non-empty, so right.Current is valid here and the final do/while can emit it
				// before moving on.
				right.MoveNext();
				while (left.MoveNext())
				{
					// Swaps the enumerators so that left always holds the smaller current item.
					// The result is ordered only if both inputs are already sorted by
					// mergeComparer. For example, merging {1,4} and {2,3} yields 1,2,3,4.
					if (mergeComparer.Compare(left.Current, right.Current) > 0)
					{
						var newRight = left;
						var newLeft = right;
						right = newRight;
						left = newLeft;
					}
					// One set covers both inputs, so an item is dropped if it repeats across the
					// inputs or within one of them. Only its first occurrence is yielded.
					if (!added.Add(left.Current))
						continue;
					yield return left.Current;
				}
				// Drains whichever enumerator is left over, starting with its already-fetched
				// current item.
				do
				{
					if (!added.Add(right.Current))
						continue;
					yield return right.Current;
				} while (right.MoveNext());
			}
			finally
			{
				left.Dispose();
				right.Dispose();
			}
		}

		/// <summary>
		/// Gets the count of the items within the specified collection 
		/// implementing ICollection<T>, ICollection or IReadOnlyCollection<T>. If the specified collection
		/// implements none of them, then no value is returned.
		/// </summary>
		/// <typeparam name="TSource">The type of the T source.</typeparam>
		/// <param name="self">The collection to get the count from.</param>
		/// <returns>
		/// An <see cref="T:System.Int32"/> representing the number of items in the specified collection. If
		/// the specified collection does not implement any of these interfaces,
		/// null is returned.
		/// </returns>
		private static int? GetCollectionCount<TSource>(this IEnumerable<TSource> self)
		{
			// try ICollection<T>
			if (self is ICollection<TSource> generic)
			{
				//	return the count
				return generic.Count;
			}

			// then try ICollection
			if (self is ICollection nonGeneric)
			{
				// return the count
				return nonGeneric.Count;
			}
			// otherwise
			else if (self is IReadOnlyCollection<TSource>)
			{
				// return the count
				return ((IReadOnlyCollection<TSource>)self).Count;
			}

			return null;
		}

		/// <summary>
		/// Gets the count of the items within the specified collection 
		/// implementing ICollection. If the specified collection is
		/// not an instance of ICollection, then no count is returned.
		/// </summary>
		/// <param name="self">The collection to get the count from.</param>
		/// <returns>
		/// An <see cref="T:System.Int32"/> representing the number of items in the specified collection. If
		/// the specified collection does not implement ICollection,
		/// default is null.
		/// </returns>
		private static int? GetCollectionCountIfApplicable(this IEnumerable self)
		{
			// This returns null for sequences that are not ICollection, including generic-only
			// collections.
			return (self as ICollection)?.Count;
		}

		// Can't use IEqualityComparer because it's not generic
		private class CustomEqualityComparer : IEqualityComparer<object>
		{
			readonly IEqualityComparer _comparer;

			public CustomEqualityComparer(IEqualityComparer comparer)
			{
				_comparer = comparer;
			}

			/// <summary>
			/// Wraps a non-generic comparer so it can be passed where
			/// IEqualityComparer&lt;object&gt; is required.
			/// </summary>
			bool IEqualityComparer<object>.Equals(object x, object y)
			{
				return _comparer.Equals(x, y);
			}

			int IEqualityComparer<object>.GetHashCode(object obj)
			{
				return _comparer.GetHashCode(obj);
			}
		}
	}
}
