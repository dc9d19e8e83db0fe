using AlnoNo.Core.Arp;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Services
{
    /// <summary>
    /// Keeps copied programs and the clock settings they were copied under.
    /// </summary>
    public interface IProgramsClipboardService
    {
        /// <summary>
        /// Both are kept together; GetClockSettings returns those of the last copy.
        /// </summary>
        void CopyPrograms(ClockSettings clockSettings, ChannelProgramItems programs);

        ChannelProgramItems GetPrograms();

        ClockSettings GetClockSettings();

        bool HasPrograms();
    }
}
