/*
 * Orders programs by start date, then by end date, comparing year, then month, then day for each.
 */
using System.Collections.Generic;
using AlnoNo.Core.Arp.Xml.Models;

namespace AlnoNo.Core.Arp.Xml.Comparer
{
    /// <summary>
    /// Compares two instances of <see cref="ProgramModel"/> before all other parameter.
    /// </summary>
    public class ProgramModelComparer : IComparer<ProgramModel>
    {
        /// <summary>
        /// Comapres two <see cref="ProgramModel"/> with each other.
        /// </summary>
        public int Compare(ProgramModel x, ProgramModel y)
        {
            // The first nonzero result wins: with equal starts and ends in May for x and April for
            // y, x sorts after y because the end month gives a positive result. Only dates are
            // compared, so programs that differ in anything else return 0.
            var result = x.StartYear.CompareTo(y.StartYear);

            if (result == 0)
            {
                result = x.StartMonth.CompareTo(y.StartMonth);
            }

            if (result == 0)
            {
                result = x.StartDay.CompareTo(y.StartDay);
            }

            if (result == 0)
            {
                result = x.EndYear.CompareTo(y.EndYear);
            }

            if (result == 0)
            {
                result = x.EndMonth.CompareTo(y.EndMonth);
            }

            if (result == 0)
            {
                result = x.EndDay.CompareTo(y.EndDay);
            }

            return result;
        }
    }
}
