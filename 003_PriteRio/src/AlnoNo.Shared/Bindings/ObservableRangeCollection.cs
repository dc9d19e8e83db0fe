/*
 * Extends ObservableCollection so that range changes go straight into the underlying Items list,
 * bypassing the per-item events. Refresh then announces them as one Count, one indexer and one
 * Reset notification. Update opens a scope in which the OnCollectionChanged override drops
 * CollectionChanged events. Disposing the scope closes it and, unless suppressed, raises one
 * Refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace AlnoNo.Bindings
{
    /// <summary>
    /// An <see cref="ObservableCollection{T}"/> that changes ranges of items with one notification.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Non-null while an Update scope is open. Only one scope is tracked, and a later Update
        /// replaces it.
        /// </summary>
        private DeferredEvents _deferredEvents;

        public ObservableRangeCollection()
        {
        }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public void AddRange(IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                Items.Add(item);
            }
            // Runs even for an empty sequence, so listeners still get a Reset.
            Refresh();
        }

        public void ReplaceRange(IEnumerable<T> collection)
        {
            Items.Clear();
            AddRange(collection);
        }

        public void ReplaceRange(int index, int count, IEnumerable<T> collection)
        {
            // Each RemoveAt shifts the rest down, so removing at the same index count times
            // deletes a block. Index 2 and count 3 on a,b,c,d,e,f leave a,b,f, and inserting x,y
            // then gives a,b,x,y,f.
            for (var i = 0; i < count; i++)
            {
                Items.RemoveAt(index);
            }
            foreach (var item in collection)
            {
                Items.Insert(index++, item);
            }
            Refresh();
        }

        /// <summary>
        /// Tells the listeners that the whole collection changed.
        /// </summary>
        public void Refresh()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Holds back the change notifications until the returned scope is disposed, which then raises one refresh.
        /// </summary>
        public DeferredEvents Update()
        {
            return _deferredEvents = new DeferredEvents(this);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Only CollectionChanged is held back. The PropertyChanged events raised by Refresh
            // still go out during the scope.
            if (_deferredEvents == null)
            {
                base.OnCollectionChanged(e);
            }
        }

        public class DeferredEvents : IDisposable
        {
            private readonly ObservableRangeCollection<T> _collection;
            private bool _isSuppressed;

            internal DeferredEvents(ObservableRangeCollection<T> collection)
            {
                _collection = collection;
            }

            /// <summary>
            /// Drops the held back notifications: the scope ends without a refresh.
            /// </summary>
            public void SuppressEvents()
            {
                _isSuppressed = true;
            }

            public void Dispose()
            {
                // The field is cleared before Refresh; otherwise OnCollectionChanged would drop
                // the Reset itself.
                _collection._deferredEvents = null;
                if (!_isSuppressed)
                {
                    _collection.Refresh();
                }
            }
        }
    }
}
