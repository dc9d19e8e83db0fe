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

		public IEnumerable<Range> Reduce()
		{
			Range? red = null;

			var iter = GetEnumerator();
			while (iter.MoveNext())
			{
				var curr = iter.Current;
				if (red == null)
				{
					red = curr;
					continue;
				}

				var _red = red.Value;
				if (curr.Start <= _red.End)
				{
					red = new Range(_red.Start, Math.Max(_red.End, curr.End), _red.IsException);
				}
				else
				{
					yield return _red;
					red = curr;
				}
			}

			if (red != null)
			{
				yield return red.Value;
			}
		}

		public string DebuggerDisplay()
		{
			return $"{nameof(RangeCollection)}(Count: {Count}{(Astro != null ? $", Astro: {Astro?.DebuggerDisplay()}" : "")})";
		}

		private class RangeComparer : IComparer<Range>
		{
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
