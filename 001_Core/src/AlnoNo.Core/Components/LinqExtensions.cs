namespace AlnoNo.Core.Components
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The predicate overloads return -1 for a null list but throw for a null predicate.
	/// </summary>
	public static class LinqExtensions
	{
		/// <summary>
		/// Searches for the specified object and returns the zero-based index of the first occurrence within the list.
		/// </summary>
		/// <typeparam name="T">The type of the enumeration.</typeparam>
		/// <param name="enumerable">An <see cref="IEnumerable{T}"/>.</param>
		/// <param name="item">The object whose index will be returned.</param>
		/// <returns>The zero-based index of the first occurrence of item within the entire list, if found; otherwise, –1.</returns>
		public static int IndexOf<T>(this IEnumerable<T> enumerable, T item)
		{
			using IEnumerator<T> enumerator = enumerable.GetEnumerator();
			// Uses the default equality comparer, so a null item matches a null element. A null
			// enumerable throws at GetEnumerator.
			int index = 0;

			while (enumerator.MoveNext())
			{
				if (EqualityComparer<T>.Default.Equals(enumerator.Current, item))
					return index;

				index++;
			}

			return -1;
		}

		/// <summary>
		/// Returns the zero-based index of the first occurrence of item within the entire list, if found; otherwise, –1.
		/// </summary>
		/// <typeparam name="T">The type of the enumeration.</typeparam>
		/// <param name="list">A list.</param>
		/// <param name="predicate">A function to check the items against.</param>
		/// <returns>The zero-based index of the first occurrence of item within the entire list, if found; otherwise, –1.</returns>
		public static int IndexOf<T>(this IList<T> list, Func<T, bool> predicate)
		{
			if (predicate == null)
				throw new ArgumentNullException(nameof(predicate));

			if (list == null)
				return -1;

			// Stops at the first match, so the predicate is not called for later items.
			for (int i = 0; i < list.Count; i++)
			{
				if (predicate(list[i]))
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Returns the zero-based index of the last occurrence of a value in a list.
		/// </summary>
		/// <typeparam name="T">The type of the enumeration.</typeparam>
		/// <param name="list">A list.</param>
		/// <param name="predicate">A function to check the items against.</param>
		/// <returns>The zero-based index of the last occurrence of a value in a list.</returns>
		public static int LastIndexOf<T>(this IList<T> list, Func<T, bool> predicate)
		{
			if (predicate == null)
				throw new ArgumentNullException(nameof(predicate));

			if (list == null)
				return -1;

			// Scans backwards, so the highest matching index is returned; an empty list yields -1.
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (predicate(list[i]))
					return i;
			}

			return -1;
		}
	}
}
