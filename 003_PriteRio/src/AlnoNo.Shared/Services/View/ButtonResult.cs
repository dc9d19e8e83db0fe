/*
 * Cancel is 0, Positive 1 and Negative 2; No is Negative under another name.
 */
namespace AlnoNo.Services.View
{
    public enum ButtonResult
    {
        Cancel,
        Positive,
        Negative,

        No = Negative
    }
}
