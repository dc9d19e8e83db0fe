/*
 * Decides whether a date falls in a summer-time window and gives the January 1 to December 31 span
 * of the window's start year, which GetAstroMinMax loops over. The constructor copies the window,
 * lifts two-digit years by 2000, and stores the start-to-end comparison that IsSummer uses.
 */
using System;

namespace AlnoNo.Core.Components.Astro
{
    public class AstroSummerCalculator
    {
        private AstroSummer _astroSummer;
        private int _cmp;

        public AstroSummerCalculator(AstroSummer astroSummer)
        {
            Initialize(astroSummer);
        }

        /// <summary>
        /// With no window the current year is used; both bounds are midnight UTC, so a &lt;= loop
        /// includes December 31.
        /// </summary>
        public DateTime StartDate => new DateTime((_astroSummer?.Start.Year ?? DateTime.Now.Year), 1, 1, 0, 0, 0,
            DateTimeKind.Utc);

        public DateTime EndDate => new DateTime((_astroSummer?.Start.Year ?? DateTime.Now.Year), 12, 31, 0, 0, 0,
            DateTimeKind.Utc);

        public bool IsSummer(DateTime dateTime)
        {
            if (_astroSummer == null)
            {
                return false;
            }

            var isSummer = false;
            // If Start is before End, summer runs from Start up to but not including End. If Start
            // is after End, the window wraps, so summer is any time before End or from Start on.
            // Equal bounds give false.
            if (_cmp < 0)
            {
                isSummer = (dateTime >= _astroSummer.Start) && (dateTime < _astroSummer.End);
            }
            else if (_cmp > 0)
            {
                isSummer = !(dateTime >= _astroSummer.End) || !(dateTime < _astroSummer.Start);
            }

            return isSummer;
        }

        private void Initialize(AstroSummer astroSummer)
        {
            if (astroSummer == null)
            {
                return;
            }

            _astroSummer = new AstroSummer
            {
                Start = astroSummer.Start,
                End = astroSummer.End
            };
            // A year of 24 becomes 2024.
            if (_astroSummer.Start.Year < 100)
            {
                _astroSummer.Start = _astroSummer.Start.AddYears(2000);
            }

            if (_astroSummer.End.Year < 100)
            {
                _astroSummer.End = _astroSummer.End.AddYears(2000);
            }
            _cmp = _astroSummer.Start.CompareTo(_astroSummer.End);
        }
    }
}
