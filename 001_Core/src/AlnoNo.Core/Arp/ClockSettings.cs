namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Describes what a clock supports: feature flags, the extended function type, the channel
    /// count and the maximum program count for each program type.
    /// </summary>
    public class ClockSettings
    {
        /// <summary>
        /// Every setter is internal, so these values can only be assigned inside this assembly;
        /// other callers can read them but not change them.
        /// </summary>
        public bool CanControlInput { get; internal set; }

        public bool CanAstro { get; internal set; }

        public bool CanLux { get; internal set; }

        public bool CanSeconds { get; internal set; }

        public bool CanLocationName { get; internal set; }

        public bool CanSummerTime { get; internal set; }

        public bool CanThresholdValues { get; internal set; }

        public bool CanDelay { get; internal set; }

        public bool CanExpertMode { get; internal set; }

        public bool CanHolidayProgram { get; internal set; }

        public bool CanCalendarPrograms { get; internal set; }

        public bool CanExceptionPrograms { get; internal set; }

        public bool CanOffsetSettings { get; internal set; }

        public bool CanHertzSynchronisation { get; internal set; }

        public bool CanRandomSynchronisation { get; internal set; }

        public bool CanCycleFunctions { get; internal set; }

        public bool CanChannelChange { get; internal set; }

        public bool CanYears { get; internal set; }

        public bool CanExtraConfiguration { get; internal set; }

        /// <summary>
		/// Gets the extended function type.
		/// </summary>
		/// <value>
		/// The extended function type.
		/// </value>
		public ExtendedFunctionType ExtendedFunctionType { get; internal set; }

        /// <summary>
        /// Gets the clock channel count.
        /// </summary>
        /// <value>
        /// The clock channel count.
        /// </value>
        public int ClockChannelCount { get; internal set; }

        /// <summary>
        /// Gets the maximum week program count.
        /// </summary>
        /// <value>
        /// The maximum week program count.
        /// </value>
        public int MaxWeekProgramCount { get; internal set; }

        /// <summary>
        /// Gets the maximum calendar program count.
        /// </summary>
        /// <value>
        /// The maximum calendar program count.
        /// </value>
        public int MaxCalendarProgramCount { get; internal set; }

        /// <summary>
        /// Gets the maximum exception program count.
        /// </summary>
        /// <value>
        /// The maximum exception program count.
        /// </value>
        public int MaxExceptionProgramCount { get; internal set; }
    }
}
