/*
 * Lenient string conversions that fall back to a default instead of throwing.
 */
using System;
using AlnoNo.Core.Arp;

namespace AlnoNo.Components
{
    public static class StringExtensions
    {
        public static int ToInt32(this string s)
        {
            // Unparsable or null input yields 0.
            return int.TryParse(s, out var v) ? v : 0;
        }

        public static SummerTimeType ToSummerTimeType(this string s)
        {
            // Numbers keep only their low byte and are shifted up by one, so "2" gives the member
            // with value 3; otherwise the member name is tried, then None.
            if (int.TryParse(s, out var n))
                return (SummerTimeType)((byte)n + 1);
            if (Enum.TryParse<SummerTimeType>(s, out var value))
                return value;
            return SummerTimeType.None;
        }
    }
}
