namespace AlnoNo.Components.Settings
{
    /// <summary>
    /// Who may change a setting: everybody, or only in expert mode.
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// Normal is the default value, so an unset change type counts as Normal.
        /// </summary>
        Normal,
        Expert
    }
}
