/*
 * Immutable interval of doubles with an exception flag.
 */
namespace AlnoNo.Core.Components
{
	using System.Diagnostics;

	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public struct Range
	{
		public Range(double start, double end, bool isException = false, double? minWidth = null)
		{
			Start = start;
			End = end;
			IsException = isException;

			// Short ranges grow backwards from End; if Start would drop below zero the range
			// becomes 0..minWidth, so 1..2 with a width of 5 becomes 0..5.
			if (minWidth != null && end - start < minWidth)
			{
				Start = End - minWidth.Value;
				if (Start < 0)
				{
					Start = 0;
					End = minWidth.Value;
				}
			}
		}

		public double Start { get; }

		public double End { get; }

		public bool IsException { get; }

		public string DebuggerDisplay()
		{
			return $"{nameof(Range)}({Start} .. {End}{(IsException ? ", Except" : string.Empty)})";
		}
	}
}
