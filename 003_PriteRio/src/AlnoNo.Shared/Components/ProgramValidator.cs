/*
 * Validates a program by checks in a fixed order and returns the first that fails, or Ok. Programs
 * with days get day and switch-time checks. Programs that are not week programs and have Period 0
 * then get a start/end date check.
 */
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Extensions;
using AlnoNo.Core.Arp.Xml.Models;

namespace AlnoNo.Components
{
    /// <summary>
    /// Checks a program before it is saved.
    /// </summary>
    public class ProgramValidator
    {
        public enum ValidationResult
        {
            Ok,
            NoOnDays,
            OnOffDaysMismatch,
            OnOffTimeIdentical,
            SwitchTypeMismatch,
            StartDateIsAfterEndDate
        }

        public ValidationResult Validate(ProgramModel program, ClockSettings clockSettings)
        {
            // exceptions switching on or off for a whole period have no days or times
            var hasDays = program.ProgramType != ProgramType.Exception || program.ExceptionType == ExceptionType.Individual;

            if (hasDays)
            {
                // A program with 3 on days and 2 off days passes this check and fails the next one
                // with OnOffDaysMismatch.
                if (program.GetOnDaysCount() == 0)
                {
                    return ValidationResult.NoOnDays;
                }

                if (program.GetOnDaysCount() != program.GetOffDaysCount())
                {
                    return ValidationResult.OnOffDaysMismatch;
                }

                // An AstroOn or AstroOff of 1 needs CanAstro or CanLux, and a value of 2 needs
                // CanLux.
                if (((program.AstroOn == 1 || program.AstroOff == 1) && !clockSettings.CanAstro && !clockSettings.CanLux) ||
                    (program.AstroOn == 2 && !clockSettings.CanLux) || (program.AstroOff == 2 && !clockSettings.CanLux))
                {
                    return ValidationResult.SwitchTypeMismatch;
                }

                // Equal times are rejected only when both switch points use value 0. With any
                // other value the times are not compared.
                if (program.AstroOn == 0 && program.AstroOff == 0 &&
                    program.GetOnTime().Time == program.GetOffTime().Time)
                {
                    return ValidationResult.OnOffTimeIdentical;
                }
            }

            if (program.ProgramType != ProgramType.Week && program.Period == 0)
            {
                if (program.GetStartDate() > program.GetEndDate())
                {
                    return ValidationResult.StartDateIsAfterEndDate;
                }
            }

            return ValidationResult.Ok;
        }
    }
}
