/*
 * Describes one row of a program list in one of three shapes: a header carrying a count and a
 * maximum for a program type, a single entry wrapping a ProgramModel, or a group holding child
 * items. Properties can be assigned only inside the class, so each shape comes from its own
 * factory method. ChannelIndex is set in every shape.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;

namespace AlnoNo.ViewModels.Projects
{
    public class ProgramItem
    {

        /// <summary>
        /// Only headers get a ProgramCount, so it stays null on single and group items.
        /// </summary>
        internal static ProgramItem CreateHeader(ProgramType programType,
                                                 int count,
                                                 int maxCount,
                                                 int channelIndex)
        {
            return new ProgramItem
            {
                ProgramType = programType,
                ProgramCount = new ObservableObject<int>(count),
                MaxProgramCount = maxCount,
                ChannelIndex = channelIndex
            };
        }

        internal static ProgramItem CreateItem(ProgramModel programModel, int channelIndex)
        {
            return new ProgramItem
            {
                ProgramType = programModel.ProgramType,
                ProgramModel = programModel,
                ChannelIndex = channelIndex
            };
        }

        /// <summary>
        /// The children are copied into a new ObservableCollection, so later changes to the passed
        /// sequence do not reach the group.
        /// </summary>
        internal static ProgramItem CreateItems(ProgramType programType,
                                                int channelIndex,
                                                IEnumerable<ProgramItem> items)
        {
            return new ProgramItem
            {
                ProgramType = programType,
                ChannelIndex = channelIndex,
                Items = new ObservableCollection<ProgramItem>(items)
            };
        }
        internal ProgramItem()
        { }

        /// <summary>
        /// Headers are told apart from the other shapes by having neither a model nor children.
        /// </summary>
        public bool IsHeader => ProgramModel == null && Items == null;

        public ProgramType ProgramType { get; private set; }

        public ProgramModel ProgramModel { get; private set; }

        public int ChannelIndex { get; private set; }

        public ObservableObject<int> ProgramCount { get; private set; }

        public int MaxProgramCount { get; private set; }

        public ObservableCollection<ProgramItem> Items { get; private set; }
    }
}
