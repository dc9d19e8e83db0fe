/*
 * Callback contract invoked when multi-selection ends.
 */
namespace AlnoNo.Droid.Components
{
    public interface IMultiSelectableAware
    {
        void OnMultiSelectionFinished();
    }
}
