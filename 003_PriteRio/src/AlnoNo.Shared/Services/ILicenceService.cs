using System.Collections.Generic;
using AlnoNo.Components.About;

namespace AlnoNo.Services
{
    /// <summary>
    /// The licences of the open source components the app uses.
    /// </summary>
    public interface ILicenceService
    {
        IEnumerable<Licence> LoadLicences();

        /// <summary>
        /// Returns the full licence text of one component.
        /// </summary>
        string GetLicenceText(Licence licence);
    }
}
