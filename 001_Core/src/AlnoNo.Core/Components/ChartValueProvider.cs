/*
 * Turns ranges into consecutive ChartValue segments whose widths, laid end to end from zero, fill
 * the axis up to maximum. GetChartValues walks the reduced ranges, tracking where the last segment
 * ended, and emits a gap and then a filled width for each range through GetNonAstroChartValues.
 * With an enabled Astro window, ranges overlapping it are split so that the parts inside the
 * window carry the second flag.
 */
namespace AlnoNo.Core.Components
{
    using System.Collections.Generic;

    public class ChartValueProvider
    {
        /// <summary>
        /// When false, the Astro window is ignored and every range takes the plain gap-and-fill
        /// path.
        /// </summary>
        private readonly bool _isAstroEnabled;

        public ChartValueProvider(bool isAstroEnabled = true)
        {
            _isAstroEnabled = isAstroEnabled;
        }

        public IEnumerable<ChartValue> GetChartValues(RangeCollection rangeCollection, double maximum)
        {
            IEnumerable<Range> ranges = rangeCollection.Reduce();
            // Marks where the last emitted segment ended; each width is measured from here, so the
            // yielded values are lengths rather than positions.
            double relative = 0.0;

            // As an iterator, Reduce and the choice of branch run only once enumeration starts.
            if (!_isAstroEnabled || !rangeCollection.Astro.HasValue)
            {
                foreach (var range in ranges)
                {
                    double start = range.Start;
                    double end = range.End;

                    foreach (var item in GetNonAstroChartValues(start, end, relative))
                        yield return item;

                    relative = range.End;
                }

                if (relative < maximum)
                {
                    double remaining = maximum - relative;
                    yield return new ChartValue(remaining, false, false);
                }
            }
            else
            {
                double astroStart = rangeCollection.Astro.Value.Start;
                double astroEnd = rangeCollection.Astro.Value.End;

                foreach (var range in ranges)
                {
                    double start = range.Start;
                    double end = range.End;

                    if (end < astroStart)
                    {
                        foreach (var item in GetNonAstroChartValues(start, end, relative))
                            yield return item;

                        relative = range.End;
                    }
                    else if (start > astroEnd)
                    {
                        foreach (var item in GetNonAstroChartValues(start, end, relative))
                            yield return item;

                        relative = range.End;
                    }
                    else
                    {
                        // The range overlaps the window. With relative 0, range 2..8 and window
                        // 4..6, this yields 2 (false,false) and 2 (false,true) and moves start to
                        // 4. The else below then yields 2 (true,true) and 2 (true,false) and sets
                        // relative to 8. With maximum 10, a final 2 (false,false) follows.
                        if (start < astroStart)
                        {
                            if (start > relative)
                                yield return new ChartValue(start - relative, false, false);

                            if (astroStart > start)
                                yield return new ChartValue(astroStart - start, false, true);

                            start = astroStart;
                        }
                        else
                        {
                            if (astroStart > relative)
                            {
                                yield return new ChartValue(astroStart - relative, false, false);
                                relative = astroStart;
                            }

                            if (start > relative)
                                yield return new ChartValue(start - relative, false, true);
                        }

                        // When the range ends inside the window, the rest of the window is emitted
                        // in full and relative jumps to astroEnd, past the range end.
                        if (end < astroEnd)
                        {
                            if (start < astroEnd)
                                yield return new ChartValue(astroEnd - start, true, true);

                            relative = astroEnd;
                        }
                        else
                        {
                            if (start < astroEnd)
                                yield return new ChartValue(astroEnd - start, true, true);

                            yield return new ChartValue(end - astroEnd, true, false);
                            relative = end;
                        }
                    }
                }

                if (relative < maximum)
                {
                    double remaining = maximum - relative;
                    yield return new ChartValue(remaining, false, false);
                }
            }
        }

        /// <summary>
        /// Emits at most two segments. A gap runs from delta to start when start lies beyond delta,
        /// followed by the range width when it is positive. A range starting before delta yields no
        /// gap, and an empty or reversed range yields no fill.
        /// </summary>
        private IEnumerable<ChartValue> GetNonAstroChartValues(double start, double end, double delta)
        {
            if (start > delta)
            {
                double pause = start - delta;
                yield return new ChartValue(pause, false, false);
            }

            if (start < end)
            {
                double current = end - start;
                yield return new ChartValue(current, true, false);
            }
        }
    }
}
