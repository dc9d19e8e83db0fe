/*
 * Callback contract invoked when the selected tab changes.
 */
namespace AlnoNo.Droid.Components
{
    public interface ITabChangedListener
    {
        void OnTabChanged();
    }
}
