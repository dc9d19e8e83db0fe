/*
 * Computes sunrise and sunset as decimal hours for a date from width, length, timezone,
 * summer-time and offset values, using fixed-coefficient formulas in CalculateAstro. GetAstro
 * either takes raw values or unpacks a SettingsModel and a channel into them, then wraps the times
 * into 0–24. GetAstroMinMax runs the unwrapped calculation for every day of a year and keeps the
 * extremes. AstroSummerCalculator decides summer time per day, and the static helpers turn sign,
 * hour, minute and second fields into decimal values. No state is kept between calls.
 */
using System;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;

namespace AlnoNo.Core.Components.Astro
{
    public class AstroCalculator
    {
        public static readonly TimeSpan DefaultOffsetTime = TimeSpan.Zero;
        public static readonly TimeSpan DefaultOffsetAngle = new TimeSpan(0, 50, 0).Negate();

        /// <summary>
        /// Adds minutes and seconds as fractions of an hour, so 1, 30, 0 gives 1.5; the values are
        /// not range-checked.
        /// </summary>
        public static double TimeHMSToDouble(int hours, int minutes, int seconds)
        {
            return hours + minutes / 60d + seconds / 3600d;
        }

        /// <summary>
        /// A plusMinus of 0 means positive and any other value means negative, so (1, 0, 50) gives
        /// -0.8333.
        /// </summary>
        public static double TimePHMSToDouble(int plusMinus, int hours, int minutes, int seconds = 0)
        {
            return (plusMinus == 0 ? 1 : -1) * TimeHMSToDouble(hours, minutes, seconds);
        }

        /// <summary>
        /// Folds whole days into hours and drops milliseconds, so 1 day 2:30:00 gives 26.5.
        /// </summary>
        public static double TimeToDouble(TimeSpan timeSpan)
        {
            return TimeHMSToDouble(24 * timeSpan.Days + timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }

        /// <summary>
        /// Walks every day from January 1 to December 31 of the summer start year, or of the
        /// current year, and keeps the earliest and latest sunrise and sunset. It calls
        /// CalculateAstro directly, so the times are not wrapped into 0–24 the way GetAstro wraps
        /// them.
        /// </summary>
        public AstroMinMax GetAstroMinMax(AstroParameter p)
        {
            var result = new AstroMinMax
            {
                Sunrise = new DayTime(),
                Sunset = new DayTime()
            };
            var summerCalculator = new AstroSummerCalculator(p.Summer);
            for (var date = summerCalculator.StartDate; date <= summerCalculator.EndDate; date = date.AddDays(1))
            {
                var isSummer = summerCalculator.IsSummer(date);
                var astro = this.CalculateAstro(date, p.Width, p.Length, p.TimeZone, isSummer, p.SunriseOffset, p.SunsetOffset, p.OffsetType, p.SunriseCorrection, p.SunsetCorrection);
                var sunrise = TimeSpan.FromHours(astro.Sunrise);
                var sunset = TimeSpan.FromHours(astro.Sunset);
                // Sunrise 0 with sunset 24 is the marker CalculateAstro sets when g or g1 exceeds
                // 1. This case overwrites earliest sunrise with midnight and latest sunset with
                // the next midnight, so the last such day wins, and it skips the normal
                // comparisons.
                if (Math.Abs(astro.Sunrise) < double.Epsilon && Math.Abs(astro.Sunset - 24.0) < double.Epsilon)
                {
                    result.Sunrise.Earliest = astro.Date.Add(sunrise);
                    result.Sunset.Latest = astro.Date.Add(sunset);
                    continue;
                }
                // Sunrise 24 with sunset 0 marks the case where g or g1 is below -1, handled the
                // mirrored way.
                if (Math.Abs(astro.Sunrise - 24.0) < double.Epsilon && Math.Abs(astro.Sunset) < double.Epsilon)
                {
                    result.Sunrise.Latest = astro.Date.Add(sunrise);
                    result.Sunset.Earliest = astro.Date.Add(sunset);
                    continue;
                }
                // Only time of day is compared. DayTime starts at MaxValue and MinValue, so the
                // first ordinary day normally replaces all four values, and the >= and <= let ties
                // move to the later date.
                if (result.Sunrise.Earliest.TimeOfDay >= sunrise)
                {
                    result.Sunrise.Earliest = astro.Date.Add(sunrise);
                }

                if (result.Sunrise.Latest.TimeOfDay <= sunrise)
                {
                    result.Sunrise.Latest = astro.Date.Add(sunrise);
                }

                if (result.Sunset.Latest.TimeOfDay <= sunset)
                {
                    result.Sunset.Latest = astro.Date.Add(sunset);
                }

                if (result.Sunset.Earliest.TimeOfDay >= sunset)
                {
                    result.Sunset.Earliest = astro.Date.Add(sunset);
                }
            }

            return result;
        }

        /// <summary>
        /// Unpacks settings for one channel: channel 0 uses the first offset and correction fields,
        /// and any other channel uses the fields ending in 2. Offsets are converted from hours to
        /// minutes, so minus 0 h 30 gives -30, and summer time is off when SummerTimeType is None.
        /// </summary>
        public AstroResult GetAstro(DateTime dateTime, SettingsModel settings, int channel)
        {
            return GetAstro(dateTime,
                TimePHMSToDouble(settings.NorthSouth, settings.Width, settings.WidthMinute, 0),
                TimePHMSToDouble(settings.EastWest, settings.Length, settings.LengthMinute, 0),
                TimePHMSToDouble(settings.TimezoneEastWest, settings.TimezoneHour, settings.TimezoneMinute, 0),
                new AstroSummerCalculator(
                        settings.SummerTimeType == SummerTimeType.None
                            ? null
                            : new AstroSummer
                            {
                                Start = settings.SummerTimeFrom,
                                End = settings.SummerTimeTo
                            }).IsSummer(dateTime),
                (channel == 0
                            ? TimePHMSToDouble(settings.SunriseOffsetPlusMinus, settings.SunriseOffsetHour, settings.SunriseOffsetMinute, 0)
                            : TimePHMSToDouble(settings.SunriseOffsetPlusMinus2, settings.SunriseOffsetHour2, settings.SunriseOffsetMinute2, 0)
                        ) * 60,
                (channel == 0
                            ? TimePHMSToDouble(settings.SunsetOffsetPlusMinus, settings.SunsetOffsetHour, settings.SunsetOffsetMinute, 0)
                            : TimePHMSToDouble(settings.SunsetOffsetPlusMinus2, settings.SunsetOffsetHour2, settings.SunsetOffsetMinute2, 0)) * 60,
                settings.OffsetType,
                channel == 0 ? settings.SunriseCorrectFactor : settings.SunriseCorrectFactor2,
                channel == 0 ? settings.SunsetCorrectFactor : settings.SunsetCorrectFactor2);
        }

        /// <summary>
        /// Runs CalculateAstro and shifts each time once by 24 hours when it lies outside 0–24, so
        /// 25.5 becomes 1.5 and -1 becomes 23. Exactly 0 and exactly 24 stay as they are, so the
        /// markers survive.
        /// </summary>
        public AstroResult GetAstro(DateTime dateTime, double width, double length, double timezone, bool isSummerTime, double sunriseOffset, double sunsetOffset, OffsetType offset, double sunriseCorrection, double sunsetCorrection)
        {
            var a = CalculateAstro(dateTime, width, length, timezone, isSummerTime, sunriseOffset, sunsetOffset, offset, sunriseCorrection, sunsetCorrection);

            if (a.Sunset > 24.0)
            {
                a.Sunset -= 24.0;
            }
            else if (a.Sunset < 0.0)
            {
                a.Sunset += 24.0;
            }

            if (a.Sunrise > 24.0)
            {
                a.Sunrise -= 24.0;
            }
            else if (a.Sunrise < 0.0)
            {
                a.Sunrise += 24.0;
            }

            return a;
        }

        /// <summary>
        /// Works in minutes and divides by 60 at the end, so results can fall outside 0–24. When an
        /// arccosine input is out of range it returns only a 24-hour marker, with the other time
        /// left at 0.
        /// </summary>
        private AstroResult CalculateAstro(DateTime dateTime, double width, double length, double timezone,
            bool isSummerTime, double sunriseOffset, double sunsetOffset, OffsetType offset, double sunriseCorrection, double sunsetCorrection)
        {
            var sunsetAngle = 0d;
            var sunriseAngle = 0d;
            var sunriseOffsetTime = 0d;
            var sunsetOffsetTime = 0d;
            // Time mode adds the offsets as minutes to the result and uses a fixed 0.83 angle.
            // Angle mode turns offset minutes into a negated angle, so -50 gives 0.833, and adds
            // no time. Any other OffsetType leaves both angles and both offsets at zero.
            switch (offset)
            {
                case OffsetType.Time:
                    sunriseOffsetTime = sunriseOffset;
                    sunsetOffsetTime = sunsetOffset;
                    sunsetAngle = 0.83;
                    sunriseAngle = 0.83;
                    break;
                case OffsetType.Angle:
                    sunsetAngle = -(sunsetOffset / 60);
                    sunriseAngle = -(sunriseOffset / 60);
                    break;
            }
            var doy = DayOfYear(dateTime);
            // Years are counted from 2000, and LastLeapYearFromYear gives 4 minus the year mod 4,
            // e.g. 3 for 2025.
            var year = dateTime.Year - 2000;
            var l = 279.693 + (0.007 * year) - (0.24 * LastLeapYearFromYear(dateTime.Year)) + 0.985647 * doy;
            var k = 283.41 + 0.02 * year;
            var lk = Deg2Rad(l - k);
            var b = -1.915 * Math.Sin(lk) - 0.02 * Math.Sin(2 * lk);
            var d = Math.Sin(Deg2Rad(l - b));
            var e = d * 0.3978;
            var f = Math.Cos(Math.Asin(e));
            var widthRad = Deg2Rad(width);
            // g1 belongs to sunset and g to sunrise; each must lie in -1..1 for Math.Acos, which
            // the next branches guard.
            var g1 = (-(sunsetAngle / 57.29577427) - e * Math.Sin(widthRad)) / (Math.Cos(widthRad) * f);
            var g = (-(sunriseAngle / 57.29577427) - e * Math.Sin(widthRad)) / (Math.Cos(widthRad) * f);
            var result = new AstroResult {Date = dateTime.Date};
            // Below -1 is tested first, so if one value is below -1 and the other is above 1, the
            // result is sunrise 24.
            if ((g1 < -1) || (g < -1))
            {
                result.Sunrise = 24;
            }
            else if ((g1 > 1) || (g > 1))
            {
                result.Sunset = 24;
            }
            else
            {
                // The arccosine in degrees times 4 gives minutes, matching the 1440-minute day
                // that Range wraps to.
                g1 = Rad2Deg(Math.Acos(g1)) * 4;
                g = Rad2Deg(Math.Acos(g)) * 4;
                double h;
                // h is a piecewise fit in minutes by day of year; the last branch covers day 350
                // through 366.
                if (doy < 73)
                {
                    h = 0.00583 * doy * doy - 0.52 * doy - 2.5765;
                }
                else if (doy < 101)
                {
                    h = 0.2915 * doy - 30.8495;
                }
                else if (doy < 158)
                {
                    h = -0.004368 * doy * doy + 1.1783 * doy - 75.845;
                }
                else if (doy < 180)
                {
                    h = -0.209 * doy + 34.312;
                }
                else if (doy < 236)
                {
                    h = 0.00455 * doy * doy - 1.881 * doy + 187.775;
                }
                else if (doy < 285)
                {
                    h = 0.3324 * doy - 81.2064;
                }
                else if (doy < 350)
                {
                    h = -0.006521 * doy * doy + 4.0096 * doy - 599.8581;
                }
                else
                {
                    h = -0.49125 * doy + 177.0275;
                }
                // Base time in minutes from midnight: h 0, length 5 and timezone 1 give 720 - 20 +
                // 60 = 760, which is 12.67 hours; summer time adds another 60.
                var i = 720 - h - (length * 4) + timezone * 60;
                if (isSummerTime)
                {
                    i += 60;
                }
                i = Range(i, 1440);
                // Corrections scale by d, which lies in -1..1, and flip sign for negative length.
                var sunriseCorrectionAngle = sunriseCorrection * d;
                var sunsetCorrectionAngle = sunsetCorrection * d;
                if (length < 0)
                {
                    sunriseCorrectionAngle *= -1;
                    sunsetCorrectionAngle *= -1;
                }

                // Width exactly 0 takes the Zuid branch, where the correction signs are swapped.
                if (width > 0) //Noord
                {
                    result.Sunset = (i + g1 + sunsetOffsetTime + sunsetCorrectionAngle) / 60; //zonsondergang          
                    result.Sunrise = (i - g + sunriseOffsetTime - sunriseCorrectionAngle) / 60; //zonsopgang
                }
                else //Zuid
                {
                    result.Sunset = (i + g1 + sunsetOffsetTime - sunsetCorrectionAngle) / 60; //zonsondergang          
                    result.Sunrise = (i - g + sunriseOffsetTime + sunriseCorrectionAngle) / 60; //zonsopgang
                }
            }

            return result;
        }

        private static double Deg2Rad(double deg)
        {
            return deg * 0.017453292;
        }

        private static double Rad2Deg(double rad)
        {
            return rad / 0.017453292;
        }

        /// <summary>
        /// Returns 1 to 4 and never 0: 4 for 2024, 3 for 2025.
        /// </summary>
        private static int LastLeapYearFromYear(int year)
        {
            return 4 - (year % 4);
        }

        private static int DayOfYear(DateTime dateTime)
        {
            return dateTime.DayOfYear;
        }

        /// <summary>
        /// Wraps by repeated subtraction or addition into 0..limit, keeping exactly 0 and exactly
        /// limit; 1500 with limit 1440 becomes 60.
        /// </summary>
        private static double Range(double value, double limit)
        {
            while (value > limit)
            {
                value -= limit;
            }
            while (value < 0)
            {
                value += limit;
            }
            return value;
        }
    }
}
