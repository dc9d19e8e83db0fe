/*
 * Keeps ranges in a SortedSet ordered by start, then by end, plus an optional astro range held
 * outside the set. Reduce walks the set in that order and merges overlapping or touching ranges
 * for display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace AlnoNo.Core.Components
{
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class RangeCollection : IEnumerable<Range>
	{
		private readonly SortedSet<Range> _ranges;

		public RangeCollection()
		{
			_ranges = new SortedSet<Range>(new RangeComparer());
		}

		public Range? Astro { get; set; }
		public int Count => _ranges.Count;

		public void Add(Range range)
		{
			_ranges.Add(range);
		}

		public IEnumerator<Range> GetEnumerator()
		{
			return _ranges.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Remove(Range range)
		{
			_ranges.Remove(range);
		}

		/// <summary>
		/// Example: (0,60), (60,90) and (120,180) yield (0,90) and (120,180); a merged range keeps
		/// the first range's IsException flag.
		/// </summary>
		public IEnumerable<Range> Reduce()
		{
			Range? reduced = null;

			var iter = GetEnumerator();
			while (iter.MoveNext())
			{
				var curr = iter.Current;
				if (reduced == null)
				{
					reduced = curr;
					continue;
				}

				var reducedRange = reduced.Value;
				if (curr.Start <= reducedRange.End)
				{
					reduced = new Range(reducedRange.Start, Math.Max(reducedRange.End, curr.End), reducedRange.IsException);
				}
				else
				{
					yield return reducedRange;
					reduced = curr;
				}
			}

			if (reduced != null)
			{
				yield return reduced.Value;
			}
		}

		public string DebuggerDisplay()
		{
			return $"{nameof(RangeCollection)}(Count: {Count}{(Astro != null ? $", Astro: {Astro?.DebuggerDisplay()}" : "")})";
		}

		private class RangeComparer : IComparer<Range>
		{
			/// <summary>
			/// Ranges with equal start and end are ordered by hash code; if that also ties, the set
			/// treats them as one and Add drops the second.
			/// </summary>
			public int Compare(Range x, Range y)
			{
				var result = x.Start.CompareTo(y.Start);
				if (result == 0)
				{
					result = x.End.CompareTo(y.End);
				}

				if (result == 0)
				{
					result = x.GetHashCode().CompareTo(y.GetHashCode());
				}

				return result;
			}
		}
	}
}
