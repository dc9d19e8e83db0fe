using System;

namespace AlnoNo.Core.Components
{
    /// <summary>
    /// Gives shared code access to the platform's UI thread.
    /// </summary>
    public static class Device
    {
        /// <summary>
        /// Runs an action on the UI thread; set by the platform, until then the action runs on the calling thread.
        /// </summary>
        public static Action<Action> RunOnUIThread { get; set; } = action => action();
    }
}
