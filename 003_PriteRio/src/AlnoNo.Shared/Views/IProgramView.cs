using AlnoNo.Bindings;
using AlnoNo.Core.Arp.Xml.Models;

namespace AlnoNo.Views
{
    /// <summary>
    /// The screen that edits a program of a channel.
    /// </summary>
    public interface IProgramView : IView
    {
        /// <summary>
        /// Set-only: the screen is given these values and exposes no getter.
        /// </summary>
        int ChannelIndex { set; }

        ObservableObject<ProgramModel> ProgramModel { set; }
    }
}
