using System.Collections.Generic;

namespace AlnoNo.Services
{
    /// <summary>
    /// Shares files on the phone with another app through the platform.
    /// </summary>
    public interface IFileShareService
    {
        /// <summary>
        /// Hands local files to another app of the user's choice.
        /// </summary>
        void ShareLocalFiles(IList<string> paths, string title = "", object view = null);
    }
}
