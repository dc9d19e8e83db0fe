using AlnoNo.Services.View;

namespace AlnoNo.Services
{
    /// <summary>
    /// The short forms of the toasts: at the bottom, shown for a short time.
    /// </summary>
    public static class ViewServiceExtensions
    {
        /// <summary>
        /// The args fill the placeholders of the text of the key.
        /// </summary>
        public static void ToastFromResource(this IViewService viewService, string resId, params object[] args)
        {
            viewService.ToastFromResource(ToastPosition.Bottom, ToastDuration.Short, resId, args);
        }

        /// <summary>
        /// Passes no args, so the text is shown as it is, braces included.
        /// </summary>
        public static void ToastFromText(this IViewService viewService, string text)
        {
            viewService.ToastFromText(ToastPosition.Bottom, ToastDuration.Short, text);
        }
    }
}
