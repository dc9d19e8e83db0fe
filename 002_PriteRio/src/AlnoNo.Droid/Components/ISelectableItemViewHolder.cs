/*
 * Animatable view holder whose selection can be enabled and set, animating a float value.
 */
namespace AlnoNo.Droid.Components
{
    public interface ISelectableItemViewHolder : IAnimatableViewHolder<float>
    {
        bool IsSelectable { get; set; }
        void SetSelected(bool isSelected);
    }
}
