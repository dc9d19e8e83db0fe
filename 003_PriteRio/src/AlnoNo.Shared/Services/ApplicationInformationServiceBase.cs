/*
 * Leaves the version to subclasses, returns a fixed app name, and rebuilds the build date from a
 * constant tick count.
 */
using System;

namespace AlnoNo.Services
{
    public abstract class ApplicationInformationServiceBase : IApplicationInformationService
    {
        public const long BuildDateTicks = 637762875419842719;

        public abstract string GetVersion();

        public DateTime GetBuildDate()
        {
            return new DateTime(BuildDateTicks);
        }

        public string GetName()
        {
            return "Time-Switch App";
        }
    }
}
