/*
 * Holds one copied set of channel programs and its clock settings in memory until the next copy
 * replaces it; both getters return null before any copy.
 */
using AlnoNo.Core.Arp;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Services
{
    public class ProgramsClipboardService : IProgramsClipboardService
    {
        private ChannelProgramItems _copiedPrograms;
        private ClockSettings _copiedClockSettings;

        public void CopyPrograms(ClockSettings clockSettings, ChannelProgramItems programs)
        {
            _copiedClockSettings = clockSettings;
            _copiedPrograms = new ChannelProgramItems(programs);
        }

        public ChannelProgramItems GetPrograms() => _copiedPrograms;

        public ClockSettings GetClockSettings() => _copiedClockSettings;

        /// <summary>
        /// False when nothing was copied, when the item list is null or when it has no items.
        /// </summary>
        public bool HasPrograms() => _copiedPrograms?.ProgramItems?.Count > 0;
    }
}
