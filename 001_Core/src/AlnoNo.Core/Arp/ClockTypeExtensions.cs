using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Class to extend the <see cref="ClockType"/> enum by special functions for the clock id.
    /// </summary>
    public static class ClockTypeExtensions
    {
        /// <summary>
        /// List of supported <see cref="ClockType"/>s by this software.
        /// </summary>
        public static readonly IList<ClockType> SupportedClockTypes =
            Enum.GetValues(typeof(ClockType))
                .Cast<ClockType>()
                .Where(c => c != ClockType.DY64 && c != ClockType.Unknown)
                .ToList();

        /// <summary>
        /// Standard count of programms per type.
        /// </summary>
        public const int DefaultProgramCount = 28;

        /// <summary>
        /// Returns the <see cref="ClockSettings"/> of the given <see cref="ClockType"/>.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get settings from.</param>
        /// <returns><see cref="ClockSettings"/> of the given <see cref="ClockType"/>.</returns>
        public static ClockSettings GetClockSettings(this ClockType clockType)
        {
            // Every flag comes from the matching method below, so changing one of them changes the
            // settings too. Unknown still gets a full object, and several flags default to true
            // for it.
            return new ClockSettings
            {
                CanAstro = CanAstro(clockType),
                CanLux = CanLux(clockType),
                CanChannelChange = CanChannelChange(clockType),
                CanControlInput = CanControlInput(clockType),
                CanCycleFunctions = CanCycleFunctions(clockType),
                CanDelay = CanDelay(clockType),
                CanExpertMode = CanExpertMode(clockType),
                CanHertzSynchronisation = CanHertzSynchronisation(clockType),
                CanHolidayProgram = CanHolidayProgram(clockType),
                CanCalendarPrograms = CanCalendarPrograms(clockType),
                CanExceptionPrograms = CanExceptionPrograms(clockType),
                CanLocationName = CanLocationName(clockType),
                CanOffsetSettings = CanOffsetSettings(clockType),
                CanRandomSynchronisation = CanRandomSynchronisation(clockType),
                CanSeconds = CanSeconds(clockType),
                CanSummerTime = CanSummerTime(clockType),
                CanThresholdValues = CanThresholdValues(clockType),
                CanYears = CanYears(clockType),
                CanExtraConfiguration = CanExtraConfiguration(clockType),
                ExtendedFunctionType = GetExtendedFunctionType(clockType),
                ClockChannelCount = GetClockChannelCount(clockType),
                MaxExceptionProgramCount = GetMaxExceptionProgramCount(clockType),
                MaxWeekProgramCount = GetMaxWeekProgramCount(clockType),
                MaxCalendarProgramCount = GetMaxCalendarProgramCount(clockType)
            };
        }

        /// <summary>
        /// Checks if the clock id is supported.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to check.</param>
        /// <returns>Returns true if the clock type is supported, otherwise false.</returns>
        public static bool IsSupported(this ClockType clockType)
        {
            // SupportedClockTypes holds every defined value except DY64 and 0. Unknown, its
            // aliases, DY64 and numbers without a member return false; the DCF/GPS variants return
            // true.
            return (SupportedClockTypes.Contains(clockType));
        }

        /// <summary>
        /// Returns the channel count for the clock id.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get channel count from.</param>
        /// <returns>Returns the channel count for the <see cref="ClockType"/>.</returns>
        public static int GetClockChannelCount(this ClockType clockType)
        {
            // Only DY64 has four channels, and only the 22 types and their DCF/GPS variants have
            // two. Every other value, including Unknown and numbers without a member, counts as
            // one channel.
            switch (clockType)
            {
                case ClockType.DY64:
                    return 4;

                case ClockType.D22:
                case ClockType.D22Astro:
                case ClockType.DY22:
                case ClockType.D22DCFGPS:
                case ClockType.DY22DCFGPS:
                    return 2;
            }
            return 1;
        }
        
        /// <summary>
        /// Returns the clock module count for the clock id.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get clock module count from.</param>
        /// <returns>Returns the clock module count for the <see cref="ClockType"/>.</returns>
        public static int GetClockModuleCount(this ClockType clockType)
        {
            // DY64 counts six modules and the listed types two. Every other value, including
            // Unknown, counts one.
            switch (clockType)
            {
                case ClockType.DY64:
                    return 6;

                case ClockType.D21Lux:
                case ClockType.D21:
                case ClockType.D22:
                case ClockType.D21Astro:
                case ClockType.D22Astro:
                case ClockType.DY21:
                case ClockType.DY22:
                    return 2;
            }
            return 1;
        }

        /// <summary>
        /// Returns the clock full name for <see cref="ClockType"/>, for example "AlphaRex³ D11".
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get full name from.</param>
        /// <returns>Returns the clock full name for <see cref="ClockType"/>, for example "AlphaRex³ D11".</returns>
        public static string GetClockFullName(this ClockType clockType)
        {
            // Joins the clock name and the short type name with one space: D21Lux gives "AlphaLux³
            // D21" and D11 gives "AlphaRex³ D11".
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(GetClockName(clockType));
            stringBuilder.Append(" ");
            stringBuilder.Append(clockType.GetClockTypeName(false));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the clock type name for <see cref="ClockType"/>, for example "D21 Lux", or "D21" with details.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get clock type name from.</param>
        /// <param name="includeDetails">If to include a details for shorter versions.</param>
        /// <returns>Returns the clock type name for <see cref="ClockType"/>, for example "D21 Lux", or "D21" with details.</returns>
        public static string GetClockTypeName(this ClockType clockType, bool includeDetails)
        {
            // Only names that differ from the enum member name are listed here; all others come
            // from ToString.
            switch (clockType)
            {
                case ClockType.D11Astro:
                    return "D11 Astro";
                case ClockType.D11BLE:
                    return "D11 BLE";
                case ClockType.D11AstroBLE:
                    return "D11 Astro BLE";
                case ClockType.DY11BLE:
                    return "DY11 BLE";
                case ClockType.D21Astro:
                    return "D21 Astro";
                case ClockType.D21DCFGPS:
                    return "D21 DCF/GPS";
                case ClockType.DY21DCFGPS:
                    return "DY21 DCF/GPS";
                case ClockType.D22Astro:
                    return "D22 Astro";
                case ClockType.D22DCFGPS:
                    return "D22 DCF/GPS";
                case ClockType.DY22DCFGPS:
                    return "DY22 DCF/GPS";
                case ClockType.D21Lux:
                    // Without details D21Lux is just "D21", since GetClockName already returns
                    // "AlphaLux³" for it.
                    if (!includeDetails)
                        return "D21";
                    return "D21 Lux";
            }
            // For D11, D21, D22, DY11 and the like, the member name is the display text. A number
            // with no member comes back as its digits.
            return clockType.ToString();
        }

        /// <summary>
        /// Returns the clock name for <see cref="ClockType"/>, for example "AlphaRex³".
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get clock name from.</param>
        /// <returns>Returns the clock name for <see cref="ClockType"/>, for example "AlphaRex³".</returns>
        public static string GetClockName(this ClockType clockType)
        {
            // D21Lux is the only type with this name. Every other value, including Unknown, gets
            // "AlphaRex³".
            if (clockType == ClockType.D21Lux)
                return "AlphaLux³";
            
            return "AlphaRex³";
        }

        /// <summary>
        /// Returns if the clock supports a control input.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanControlInput(this ClockType clockType)
        {
            // Only plain D11, D11Astro, DY11, D21, D21Astro and DY21 have it. The BLE, 22, Lux and
            // DCF/GPS types return false.
            switch (clockType)
            {
                case ClockType.D11:
                case ClockType.D11Astro:
                case ClockType.DY11:
                case ClockType.D21:
                case ClockType.D21Astro:
                case ClockType.DY21:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns if the clock supports an astro function.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanAstro(this ClockType clockType)
        {
            // Every DY, Astro and DCF/GPS type is listed. Plain D11, D21, D22, D11BLE and D21Lux
            // have no astro function.
            switch (clockType)
            {
                case ClockType.D11Astro:
                case ClockType.DY11:
                case ClockType.D11AstroBLE:
                case ClockType.DY11BLE:
                case ClockType.D21Astro:
                case ClockType.D22Astro:
                case ClockType.DY64:
                case ClockType.DY21:
                case ClockType.DY22:
                case ClockType.D21DCFGPS:
                case ClockType.D22DCFGPS:
                case ClockType.DY21DCFGPS:
                case ClockType.DY22DCFGPS:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns if the clock supports a lux function.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanLux(this ClockType clockType)
        {
            // D21Lux is the only lux clock. CanThresholdValues and CanDelay give true for exactly
            // this type as well.
            switch (clockType)
            {
                case ClockType.D21Lux:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns if the clock supports an seconds on programms.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanSeconds(this ClockType clockType)
        {
            // Inverted list: the listed types have no seconds. Every other value, including
            // Unknown and DY64, returns true.
            switch (clockType)
            {
                case ClockType.D11:
                case ClockType.D11Astro:
                case ClockType.D11BLE:
                case ClockType.D11AstroBLE:
                case ClockType.DY11BLE:
                case ClockType.D21DCFGPS:
                case ClockType.D22DCFGPS:
                case ClockType.DY21DCFGPS:
                case ClockType.DY22DCFGPS:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns if the clock supports a calendar programms.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanCalendarPrograms(this ClockType clockType)
        {
            // Same list as CanExceptionPrograms; CanHolidayProgram returns false for exactly these
            // types. GetMaxWeekProgramCount checks this first.
            switch (clockType)
            {
                case ClockType.DY11:
                case ClockType.DY11BLE:
                case ClockType.DY64:
                case ClockType.DY21:
                case ClockType.DY22:
                case ClockType.DY21DCFGPS:
                case ClockType.DY22DCFGPS:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns if the clock supports an exception programms.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanExceptionPrograms(this ClockType clockType)
        {
            // Must stay equal to the CanCalendarPrograms list.
            switch (clockType)
            {
                case ClockType.DY11:
                case ClockType.DY11BLE:
                case ClockType.DY64:
                case ClockType.DY21:
                case ClockType.DY22:
                case ClockType.DY21DCFGPS:
                case ClockType.DY22DCFGPS:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns if the clock supports a location name.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanLocationName(this ClockType clockType)
        {
            // The parameter is unused; every value, including Unknown, gets true.
            return true;
        }

        /// <summary>
        /// Returns if the clock supports a winter/summer time changing.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanSummerTime(this ClockType clockType)
        {
            // Every defined type is listed, so only Unknown and numbers without a member return
            // false.
            switch (clockType)
            {
                case ClockType.D11:
                case ClockType.D11Astro:
                case ClockType.DY11:
                case ClockType.D21Lux:
                case ClockType.D11BLE:
                case ClockType.D11AstroBLE:
                case ClockType.DY11BLE:
                case ClockType.D21:
                case ClockType.D22:
                case ClockType.D21Astro:
                case ClockType.D22Astro:
                case ClockType.DY64:
                case ClockType.DY21:
                case ClockType.DY22:
                case ClockType.D21DCFGPS:
                case ClockType.D22DCFGPS:
                case ClockType.DY21DCFGPS:
                case ClockType.DY22DCFGPS:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns if the clock supports threshold values.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanThresholdValues(this ClockType clockType)
        {
            // Delegates to CanLux so both always cover the same types.
            return CanLux(clockType);
        }
        
        /// <summary>
        /// Returns if the clock supports delay.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanDelay(this ClockType clockType)
        {
            // The same single type as CanLux.
            switch (clockType)
            {
                case ClockType.D21Lux:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns if the clock supports an expert function.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanExpertMode(this ClockType clockType)
        {
            // Inverted list: D21Lux and the BLE types lack expert mode. All others, including
            // Unknown, return true.
            switch (clockType)
            {
                case ClockType.D21Lux:
                case ClockType.D11BLE:
                case ClockType.D11AstroBLE:
                case ClockType.DY11BLE:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns if the clock supports an holiday program.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanHolidayProgram(this ClockType clockType)
        {
            // False exactly for the calendar-program types (the DY list). All others, including
            // Unknown, return true.
            switch (clockType)
            {
                case ClockType.DY11:
                case ClockType.DY11BLE:
                case ClockType.DY64:
                case ClockType.DY21:
                case ClockType.DY22:
                case ClockType.DY21DCFGPS:
                case ClockType.DY22DCFGPS:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns if the clock supports an summer/winter time offset.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanOffsetSettings(this ClockType clockType)
        {
            // The CanAstro list without DY64.
            switch (clockType)
            {
                case ClockType.D11Astro:
                case ClockType.DY11:
                case ClockType.D11AstroBLE:
                case ClockType.DY11BLE:
                case ClockType.D21Astro:
                case ClockType.D22Astro:
                case ClockType.DY21:
                case ClockType.DY22:
                case ClockType.D21DCFGPS:
                case ClockType.D22DCFGPS:
                case ClockType.DY21DCFGPS:
                case ClockType.DY22DCFGPS:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns if the clock supports an Hertz synchronisation.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanHertzSynchronisation(this ClockType clockType)
        {
            // The parameter is unused; every value gets true.
            return true;
        }

        /// <summary>
        /// Returns if the clock supports an random synchronisation.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanRandomSynchronisation(this ClockType clockType)
        {
            // The parameter is unused; every value gets true.
            return true;
        }

        /// <summary>
        /// Returns if the clock supports an cycle function.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanCycleFunctions(this ClockType clockType)
        {
            // Inverted list: the D11/DY11 family, the BLE types and the DCF/GPS variants return
            // false. D21, D22, their Astro types, DY21, DY22, D21Lux, DY64 and Unknown return
            // true.
            switch (clockType)
            {
                case ClockType.D11:
                case ClockType.D11Astro:
                case ClockType.DY11:
                case ClockType.D11BLE:
                case ClockType.D11AstroBLE:
                case ClockType.DY11BLE:
                case ClockType.D21DCFGPS:
                case ClockType.D22DCFGPS:
                case ClockType.DY21DCFGPS:
                case ClockType.DY22DCFGPS:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns if the clock supports an channel change function.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanChannelChange(this ClockType clockType)
        {
            // True exactly for the types that GetClockChannelCount reports as two-channel.
            switch (clockType)
            {
                case ClockType.D22:
                case ClockType.D22Astro:
                case ClockType.DY22:
                case ClockType.D22DCFGPS:
                case ClockType.DY22DCFGPS:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns if the clock supports years on calendar programms.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanYears(this ClockType clockType)
        {
            // The calendar-program types without DY64.
            switch (clockType)
            {
                case ClockType.DY11:
                case ClockType.DY11BLE:
                case ClockType.DY21:
                case ClockType.DY22:
                case ClockType.DY21DCFGPS:
                case ClockType.DY22DCFGPS:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns if the clock supports an extra configuration.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to be checked.</param>
        /// <returns>True, if the <see cref="ClockType"/> supports the feature, otherwise false.</returns>
        public static bool CanExtraConfiguration(this ClockType clockType)
        {
            // The BLE types, which are the same set GetExtendedFunctionType maps to
            // ProgrammableHardwareButton.
            switch (clockType)
            {
                case ClockType.D11BLE:
                case ClockType.D11AstroBLE:
                case ClockType.DY11BLE:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the <see cref="ExtendedFunctionType"/> for this <see cref="ClockType"/>.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get extended function from.</param>
        /// <returns>Returns the <see cref="ExtendedFunctionType"/> for this <see cref="ClockType"/>.</returns>
        public static ExtendedFunctionType GetExtendedFunctionType(this ClockType clockType)
        {
            // The BLE types get the button and the DCF/GPS variants get the antenna. No type is in
            // both lists.
            switch (clockType)
            {
                case ClockType.D11BLE:
                case ClockType.D11AstroBLE:
                case ClockType.DY11BLE:
                    return ExtendedFunctionType.ProgrammableHardwareButton;
                case ClockType.D21DCFGPS:
                case ClockType.D22DCFGPS:
                case ClockType.DY21DCFGPS:
                case ClockType.DY22DCFGPS:
                    return ExtendedFunctionType.Antenna;
            }
            return ExtendedFunctionType.None;
        }

        /// <summary>
        /// Returns the maximum programms of week programm type for this <see cref="ClockType"/>.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get max program count from.</param>
        /// <returns>Returns the maximum programms of week programm type for this <see cref="ClockType"/>.</returns>
        public static int GetMaxWeekProgramCount(this ClockType clockType)
        {
            // Checked first, so any type with calendar or exception programs gets 28. This
            // includes DY21, which would otherwise fall through to 56.
            if (CanCalendarPrograms(clockType) || CanExceptionPrograms(clockType))
                return DefaultProgramCount;

            // Of the remaining types, the listed ones get 28. D21, D21Astro, D21Lux, D21DCFGPS and
            // Unknown get 56, which are split as 28 per channel by MapProgramFor.
            switch (clockType)
            {
                case ClockType.D11:
                case ClockType.D11Astro:
                case ClockType.D11BLE:
                case ClockType.D11AstroBLE:
                case ClockType.D22:
                case ClockType.D22Astro:
                case ClockType.D22DCFGPS:
                case ClockType.DY22DCFGPS:
                    return DefaultProgramCount;
            }
            return DefaultProgramCount * 2;
        }

        /// <summary>
        /// Returns the maximum programms of calendar programm type for this <see cref="ClockType"/>.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get max program count from.</param>
        /// <returns>Returns the maximum programms of calendar programm type for this <see cref="ClockType"/>.</returns>
        public static int GetMaxCalendarProgramCount(this ClockType clockType)
        {
            // 28 for the calendar-program types, 0 for all others.
            if (CanCalendarPrograms(clockType))
                return DefaultProgramCount;
            return 0;
        }

        /// <summary>
        /// Returns the maximum programms of exception programm type for this <see cref="ClockType"/>.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get max program count from.</param>
        /// <returns>Returns the maximum programms of exception programm type for this <see cref="ClockType"/>.</returns>
        public static int GetMaxExceptionProgramCount(this ClockType clockType)
        {
            if (CanExceptionPrograms(clockType))
                return DefaultProgramCount;
            return 0;
        }

        /// <summary>
        /// Returns the maximum programms of the given programm type for this <see cref="ClockType"/>.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get max program count from.</param>
        /// <param name="type"><see cref="ProgramType"/> to know count from.</param>
        /// <returns>Returns the maximum programms of the given programm type for this <see cref="ClockType"/>.</returns>
        public static int GetMaxProgramCountFor(this ClockType clockType, ProgramType type)
        {
            // A ProgramType not handled here gets 0.
            switch (type)
            {
                case ProgramType.Week:
                    return GetMaxWeekProgramCount(clockType);
                case ProgramType.Calendar:
                    return GetMaxCalendarProgramCount(clockType);
                case ProgramType.Exception:
                    return GetMaxExceptionProgramCount(clockType);
            }
            return 0;
        }

        /// <summary>
        /// Returns the mapped channel index and program index for <see cref="ClockType"/>'s programms.
        /// </summary>
        /// <param name="clockType"><see cref="ClockType"/> to get map program from.</param>
        /// <param name="type"><see cref="ProgramType"/> to map programs from.</param>
        /// <param name="channelIndex">Index of Channel, that will be returned.</param>
        /// <param name="programIndex">Index of Program of given channel, that will be returned.</param>
        public static void MapProgramFor(this ClockType clockType, ProgramType type, ref int channelIndex, ref int programIndex)
        {
            // Types with at most 28 programs of this kind leave both indexes unchanged.
            if (GetMaxProgramCountFor(clockType, type) <= DefaultProgramCount)
                return;

            // For 56-program types, zero-based indexes 28 to 55 move to the next channel. For D21,
            // week index 30 on channel 0 becomes index 2 on channel 1. There is no range check, so
            // the caller must keep programIndex below the max count.
            if (programIndex >= DefaultProgramCount)
            {
                channelIndex += 1;
                programIndex -= DefaultProgramCount;
            }
        }

        /// <summary>
        /// High byte of the ushort value: 325 (0x145) gives 1, and a base type such as 69 gives 0.
        /// </summary>
        public static byte GetVariant(this ClockType clockType)
        {
            return (byte)((ushort)clockType >> 8);
        }

        public static byte GetBaseId(this ClockType clockType)
        {
            // Low byte: 325 gives 69, the id shared with D21Astro.
            return (byte)((ushort)clockType & 0xFF);
        }

        public static ClockType ModifyVariant(this ClockType clockType, byte variant)
        {
            // Keeps the base id and replaces the high byte. D21Astro with variant 1 gives 325
            // (D21DCFGPS), and variant 0 turns 325 back into 69. The cast does not check for a
            // defined member, so D11 with variant 1 gives 289.
            return (ClockType)((ushort)(GetBaseId(clockType) | variant << 8));
        }

        public static List<ClockType> GetAssociatedVariants(this ClockType clockType)
        {
            var baseId = GetBaseId(clockType);
            // Returns every defined member with the same base id, including the given type,
            // ordered by value so the base type comes first. D21Astro gives D21Astro and
            // D21DCFGPS. Distinct folds aliases of one value, so 0 yields a single entry.
            return Enum.GetValues(typeof(ClockType)).Cast<ClockType>().Where(clockEntry => GetBaseId(clockEntry) == baseId).Distinct().ToList();
        }
    }
}
