/*
 * Adapter contract that takes its items and selected items from outside and raises events for
 * selection, multi-select mode changes, and items added either as an item or by index.
 */
using System;
using System.Collections.Generic;

namespace AlnoNo.Droid.Components
{
    public interface IObservableRecyclerViewAdapter<TItem>
    {
        event EventHandler<TItem> ItemSelected;
        event EventHandler<bool> IsMultiSelectableModeChanged;
        event EventHandler<TItem> ItemAdded;
        event EventHandler<int> ItemAddedAtIndex;

        void SetItems(IEnumerable<TItem> items);
        void SetSelectedItems(IList<TItem> items);
    }
}
