namespace AlnoNo.Services.View
{
    /// <summary>
    /// How long a toast is shown, in milliseconds.
    /// </summary>
    public enum ToastDuration
    {
        /// <summary>
        /// Short shows for 2 s and Long for 3.5 s.
        /// </summary>
        Short = 2000,
        Long = 3500
    }
}
