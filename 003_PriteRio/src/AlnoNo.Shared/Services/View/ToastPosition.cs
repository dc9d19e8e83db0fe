/*
 * Bottom is the position the short ViewServiceExtensions toast forms use.
 */
namespace AlnoNo.Services.View
{
    public enum ToastPosition
    {
        Bottom,
        BelowFab,
        Middle
    }
}
