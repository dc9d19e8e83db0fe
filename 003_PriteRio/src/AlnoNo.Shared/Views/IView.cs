using System;

namespace AlnoNo.Views
{
    /// <summary>
    /// A screen the navigation service opens and closes.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Get-only here; nothing in this interface assigns it.
        /// </summary>
        Guid Uid { get; }
    }
}
