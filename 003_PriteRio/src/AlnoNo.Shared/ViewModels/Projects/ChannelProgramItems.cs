/*
 * Groups a project id, a channel index and that channel's program items into one record whose
 * three properties cannot be reassigned after construction.
 */
using System.Collections.Generic;

namespace AlnoNo.ViewModels.Projects
{
    public class ChannelProgramItems
    {
        public ChannelProgramItems(ChannelProgramItems channelProgramItems)
        {
            ProjectId = channelProgramItems.ProjectId;
            ProgramItems = new List<ProgramItem>(channelProgramItems.ProgramItems);
            ChannelIndex = channelProgramItems.ChannelIndex;
        }

        public ChannelProgramItems(int projectId, IList<ProgramItem> programItems, int channelIndex)
        {
            ProjectId = projectId;
            // Keeps the caller's list itself, so the caller's later changes show through here.
            ProgramItems = programItems;
            ChannelIndex = channelIndex;
        }

        public int ProjectId { get; }

        public int ChannelIndex { get; }

        public IList<ProgramItem> ProgramItems { get; }
    }
}
