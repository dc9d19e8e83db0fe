using AlnoNo.Core.Arp.Binary.Models;
using System;
using System.Collections.Generic;

namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Class for data converter.
    /// </summary>
    public class DataConverter
    {
        /// <summary>
        /// Maps each supported value to a two-digit mantissa and a decade exponent, which
        /// ConvertDouble reverses as mantissa × 10^(exponent − 1). Steps are 0.5 from 1.0 to 9.5,
        /// then each decade repeats up to 100000. For example, 250 maps to (25, 2) because 25 ×
        /// 10^1 = 250.
        /// </summary>
        private static Dictionary<double, Tuple<int, int>> MantissaExponentTable = new Dictionary<double, Tuple<int, int>>()
        {
            {1.0, Tuple.Create(10, 0)},
            {1.5, Tuple.Create(15, 0)},
            {2.0, Tuple.Create(20, 0)},
            {2.5, Tuple.Create(25, 0)},
            {3.0, Tuple.Create(30, 0)},
            {3.5, Tuple.Create(35, 0)},
            {4.0, Tuple.Create(40, 0)},
            {4.5, Tuple.Create(45, 0)},
            {5.0, Tuple.Create(50, 0)},
            {5.5, Tuple.Create(55, 0)},
            {6.0, Tuple.Create(60, 0)},
            {6.5, Tuple.Create(65, 0)},
            {7.0, Tuple.Create(70, 0)},
            {7.5, Tuple.Create(75, 0)},
            {8.0, Tuple.Create(80, 0)},
            {8.5, Tuple.Create(85, 0)},
            {9.0, Tuple.Create(90, 0)},
            {9.5, Tuple.Create(95, 0)},
            {10, Tuple.Create(10, 1)},
            {15, Tuple.Create(15, 1)},
            {20, Tuple.Create(20, 1)},
            {25, Tuple.Create(25, 1)},
            {30, Tuple.Create(30, 1)},
            {35, Tuple.Create(35, 1)},
            {40, Tuple.Create(40, 1)},
            {45, Tuple.Create(45, 1)},
            {50, Tuple.Create(50, 1)},
            {55, Tuple.Create(55, 1)},
            {60, Tuple.Create(60, 1)},
            {65, Tuple.Create(65, 1)},
            {70, Tuple.Create(70, 1)},
            {75, Tuple.Create(75, 1)},
            {80, Tuple.Create(80, 1)},
            {85, Tuple.Create(85, 1)},
            {90, Tuple.Create(90, 1)},
            {95, Tuple.Create(95, 1)},
            {100, Tuple.Create(10, 2)},
            {150, Tuple.Create(15, 2)},
            {200, Tuple.Create(20, 2)},
            {250, Tuple.Create(25, 2)},
            {300, Tuple.Create(30, 2)},
            {350, Tuple.Create(35, 2)},
            {400, Tuple.Create(40, 2)},
            {450, Tuple.Create(45, 2)},
            {500, Tuple.Create(50, 2)},
            {550, Tuple.Create(55, 2)},
            {600, Tuple.Create(60, 2)},
            {650, Tuple.Create(65, 2)},
            {700, Tuple.Create(70, 2)},
            {750, Tuple.Create(75, 2)},
            {800, Tuple.Create(80, 2)},
            {850, Tuple.Create(85, 2)},
            {900, Tuple.Create(90, 2)},
            {950, Tuple.Create(95, 2)},
            {1000, Tuple.Create(10, 3)},
            {1500, Tuple.Create(15, 3)},
            {2000, Tuple.Create(20, 3)},
            {2500, Tuple.Create(25, 3)},
            {3000, Tuple.Create(30, 3)},
            {3500, Tuple.Create(35, 3)},
            {4000, Tuple.Create(40, 3)},
            {4500, Tuple.Create(45, 3)},
            {5000, Tuple.Create(50, 3)},
            {5500, Tuple.Create(55, 3)},
            {6000, Tuple.Create(60, 3)},
            {6500, Tuple.Create(65, 3)},
            {7000, Tuple.Create(70, 3)},
            {7500, Tuple.Create(75, 3)},
            {8000, Tuple.Create(80, 3)},
            {8500, Tuple.Create(85, 3)},
            {9000, Tuple.Create(90, 3)},
            {9500, Tuple.Create(95, 3)},
            {10000, Tuple.Create(10, 4)},
            {15000, Tuple.Create(15, 4)},
            {20000, Tuple.Create(20, 4)},
            {25000, Tuple.Create(25, 4)},
            {30000, Tuple.Create(30, 4)},
            {35000, Tuple.Create(35, 4)},
            {40000, Tuple.Create(40, 4)},
            {45000, Tuple.Create(45, 4)},
            {50000, Tuple.Create(50, 4)},
            {55000, Tuple.Create(55, 4)},
            {60000, Tuple.Create(60, 4)},
            {65000, Tuple.Create(65, 4)},
            {70000, Tuple.Create(70, 4)},
            {75000, Tuple.Create(75, 4)},
            {80000, Tuple.Create(80, 4)},
            {85000, Tuple.Create(85, 4)},
            {90000, Tuple.Create(90, 4)},
            {95000, Tuple.Create(95, 4)},
            {100000, Tuple.Create(10, 5)},
        };

        /// <summary>
        /// Converts the day and time values to a time string.
        /// </summary>
        /// <param name="day">Value for day.</param>
        /// <param name="hour">Value for hour.</param>
        /// <param name="minute">Value for minute.</param>
        /// <param name="second">Value for second.</param>
        /// <returns>Returns the time string.</returns>
        public string ConvertTimeToTimeString(DayOfWeek day, Int32 hour, Int32 minute, Int32 second)
        {
            // Only the weekday is kept: Sunday (0) becomes day 01 and Saturday (6) becomes day 07
            // of January 0001. For example, Monday, 8, 5, 0 gives "02/01/0001 08:05:00".
            return String.Format("{0:00}/01/0001 {1:00}:{2:00}:{3:00}", 1 + (Int32)day, hour, minute, second);
        }

        /// <summary>
        /// Converts the <see cref="BCDModel"/> to normal integer value.
        /// </summary>
        /// <param name="bcdModel"><see cref="BCDModel"/> to convert.</param>
        /// <returns>Returns the converted integer value.</returns>
        public int ConvertBinary(BCDModel bcdModel)
        {
            // Tens 4 and Ones 2 give 42.
            return bcdModel.Tens * 10 + bcdModel.Ones;
        }

        /// <summary>
        /// Converts the 2 <see cref="BCDModel"/>s to normal double value.
        /// </summary>
        /// <param name="mantissa"><see cref="BCDModel"/> to convert.</param>
        /// <param name="exponent"><see cref="BCDModel"/> to convert.</param>
        /// <returns>Returns the converted double value.</returns>
        public double ConvertDouble(BCDModel mantissa, BCDModel exponent)
        {
            // This inverts MantissaExponentTable. Mantissa 15 with exponent 0 gives 15 × 10^-1 =
            // 1.5, and mantissa 10 with exponent 2 gives 100.
            return (mantissa.Byte * Math.Pow(10, exponent.Byte - 1));
        }

        /// <summary>
        /// Looks up value by exact double equality in MantissaExponentTable. Any value not listed,
        /// such as 1.25 or 0, is written as the entry for 1.0, which is (10, 0).
        /// </summary>
        public void ConvertDouble(double value, out BCDModel mantissa, out BCDModel exponent)
        {
            if (!MantissaExponentTable.TryGetValue(value, out var tuple))
                MantissaExponentTable.TryGetValue(1.0, out tuple);

            mantissa.Byte = (byte)tuple.Item1;
            exponent.Byte = (byte)tuple.Item2;
        }

        /// <summary>
        /// Converts 3 <see cref="BCDModel"/>s to normal integer value.
        /// </summary>
        /// <param name="h"><see cref="BCDModel"/> to convert.</param>
        /// <param name="m"><see cref="BCDModel"/> to convert.</param>
        /// <param name="s"><see cref="BCDModel"/> to convert.</param>
        /// <returns>Returns the converted integer value.</returns>
        public int ConvertAstro(BCDModel h, BCDModel m, BCDModel s)
        {
            // All three bytes must carry the same marker; a mix, such as AlphaTime in the hour
            // only, yields Astro.None.
            if (h.Byte == BCDModel.AlphaTime && m.Byte == BCDModel.AlphaTime && s.Byte == BCDModel.AlphaTime)
                return (int)Astro.First;
            if (h.Byte == BCDModel.LuxAndTime && m.Byte == BCDModel.LuxAndTime && s.Byte == BCDModel.LuxAndTime)
                return (int)Astro.Second;
            return (int)Astro.None;
        }

        /// <summary>
        /// Converts the <see cref="BCDModel"/> to normal integer value for a year.
        /// </summary>
        /// <param name="bcdModel"><see cref="BCDModel"/> to convert.</param>
        /// <returns>Returns the converted integer value as year.</returns>
        public int ConvertBinaryYear(BCDModel bcdModel)
        {
            // The two digits are read as years from 2000 on, so 24 becomes 2024.
            return ConvertBinary(bcdModel) + 2000;
        }

        /// <summary>
        /// Converts the <see cref="BCDOffsetModel"/> to normal integer value.
        /// </summary>
        /// <param name="bcdModel"><see cref="BCDOffsetModel"/> to convert.</param>
        /// <returns>Returns the converted integer value.</returns>
        public int ConvertBinaryWithOffset(BCDOffsetModel bcdModel)
        {
            // Only the digits are combined; PlusMinus does not change the sign of the result.
            return bcdModel.Tens * 10 + bcdModel.Ones;
        }

        /// <summary>
        /// Converts the timestamp to hour of day.
        /// </summary>
        /// <param name="timestamp">Timestamp to get value from.</param>
        /// <returns>Returns the hour of day, as integer value.</returns>
        public int ConvertTimestampToHour(int timestamp)
        {
            // The timestamp counts seconds of the day: 45296 gives hour 12, minute 34 and second
            // 56. Values of 86400 and above give hours of 24 or more.
            return timestamp / 3600;
        }       

        /// <summary>
        /// Converts the timestamp to minute of day.
        /// </summary>
        /// <param name="timestamp">Timestamp to get value from.</param>
        /// <returns>Returns the minute of day, as integer value.</returns>
        public int ConvertTimestampToMinute(int timestamp)
        {
            return ((timestamp % 3600) / 60);
        }

        /// <summary>
        /// Converts the timestamp to second of day.
        /// </summary>
        /// <param name="timestamp">Timestamp to get value from.</param>
        /// <returns>Returns the second of day, as integer value.</returns>
        public int ConvertTimestampToSecond(int timestamp)
        {
            // This equals timestamp % 60, since 3600 is a multiple of 60.
            return ((timestamp % 3600) % 60);
        }

        /// <summary>
        /// Converts the integer value to <see cref="BCDModel"/>.
        /// </summary>
        /// <param name="bcdModel"><see cref="BCDModel"/> to write converted integer.</param>
        /// <param name="value">Integer value to convert.</param>
        public void ConvertBinaryNumber(ref BCDModel bcdModel, int value)
        {
            // Value must be in the range 0–99 for both fields to hold single digits; 47 gives Tens
            // 4 and Ones 7.
            bcdModel.Ones = (byte)(value % 10);
            bcdModel.Tens = (byte)(value / 10);
        }
        
        /// <summary>
        /// Converts the integer and integer with + or - information to <see cref="BCDOffsetModel"/>.
        /// </summary>
        /// <param name="bcdOffsetModel"><see cref="BCDOffsetModel"/> to write with + or - information and converted integer.</param>
        /// <param name="plusMinus">Value for + or - information.</param>
        /// <param name="value">Integer value to convert.</param>
        public void ConvertBinaryNumberWithOffset(ref BCDOffsetModel bcdOffsetModel, int value, int plusMinus)
        {
            bcdOffsetModel.Ones = (byte)(value % 10);
            bcdOffsetModel.Tens = (byte)(value / 10);
            // plusMinus is stored as given; the cast keeps only its low byte.
            bcdOffsetModel.PlusMinus = (byte)plusMinus;
        }

        /// <summary>
        /// Packs an offset into one byte: the low seven bits count quarter hours, and bit 7 is set
        /// for any nonzero plusMinus. For example, 5:30 gives 22 (0x16), and 0x96 with the flag.
        /// Minutes round down to a quarter, so 5:40 also gives 22. Hour must be 0–31 to stay below
        /// bit 7.
        /// </summary>
        public void ConvertTimeZone(ref byte timeZone, int hour, int minute, int plusMinus)
        {
            timeZone = (byte)(hour * 4 + minute / 15);
            if (plusMinus != 0) timeZone |= 0x80;
        }

        public void ConvertTimeZone(byte timeZone, out int hour, out int minute,out int plusMinus)
        {
            plusMinus = 0;
            if ((timeZone & 0x80) != 0)
            {
                // The flag must be cleared before dividing, or 0x80 would add 32 hours.
                timeZone &= 0x7F;
                plusMinus = 1;
            }

            // 0x96 decodes as 22 quarters: hour 5, minute (22 − 20) × 15 = 30, and plusMinus 1.
            hour = timeZone / 4;
            minute = (timeZone - hour * 4) * 15;
        }

        /// <summary>
        /// Converts the 3 integer values to hour, minute and second and writes it into a <see cref="TimestampModel"/>.
        /// </summary>
        /// <param name="timestampModel"><see cref="TimestampModel"/> to write converted values.</param>
        /// <param name="hour">Hour to convert.</param>
        /// <param name="minute">Minute to convert.</param>
        /// <param name="second">Second to convert.</param>
        public void ConvertTimestamp(ref TimestampModel timestampModel, int hour, int minute, int second)
        {
            // Stores seconds of the day, so 12:34:56 gives 45296. There is no range check, so hour
            // 25 yields 90000.
            timestampModel.Value = hour * 3600 + minute * 60 + second;
        }
        
        /// <summary>
        /// Converts the 3 integer values to hour, minute and second and writes it into a <see cref="TimestampExModel"/>.
        /// </summary>
        /// <param name="timestampExModel"><see cref="TimestampExModel"/> to write converted values.</param>
        /// <param name="hour">Hour to convert.</param>
        /// <param name="minute">Minute to convert.</param>
        /// <param name="second">Second to convert.</param>
        public void ConvertTimestampEx(ref TimestampExModel timestampExModel, int hour, int minute, int second)
        {
            // Same encoding as ConvertTimestamp.
            timestampExModel.Value = hour * 3600 + minute * 60 + second;
        }

        /// <summary>
        /// Writes the same sunrise and sunset offsets into every element in place. An empty array
        /// is left unchanged.
        /// </summary>
        public void ConvertSunriseSunsetOffsets(SunriseSunsetQuarterOffsetsModel[] sunriseSunsetQuarterOffsetsModels, int sunriseHour, int sunriseMinute, int sunrisePlusMinus, int sunsetHour, int sunsetMinute, int sunsetPlusMinus)
        {
            for (var i = 0; i < sunriseSunsetQuarterOffsetsModels.Length; i++)
            {
                ConvertBinaryNumberWithOffset(ref sunriseSunsetQuarterOffsetsModels[i].SunriseOffsetHour, sunriseHour, sunrisePlusMinus);
                ConvertBinaryNumber(ref sunriseSunsetQuarterOffsetsModels[i].SunriseOffsetMinute, sunriseMinute);
                ConvertBinaryNumberWithOffset(ref sunriseSunsetQuarterOffsetsModels[i].SunsetOffsetHour, sunsetHour, sunsetPlusMinus);
                ConvertBinaryNumber(ref sunriseSunsetQuarterOffsetsModels[i].SunsetOffsetMinute, sunsetMinute);
            }
        }
    }
}
