namespace AlnoNo.Services
{
    /// <summary>
    /// Which screens <see cref="INavigationService.Close"/> closes.
    /// </summary>
    public enum CloseBehaviour
    {
        /// <summary>The screen and all screens opened after it.</summary>
        Include,

        /// <summary>All screens opened after the screen, the screen stays.</summary>
        AllTillHere,

        /// <summary>Only the active screen.</summary>
        CloseActive
    }
}
