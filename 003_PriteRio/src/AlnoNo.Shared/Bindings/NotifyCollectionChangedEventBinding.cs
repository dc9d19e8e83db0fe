/*
 * Forwards collection change events, with their arguments, to an action. The target is typed as
 * object, so a non-collection target can also be passed in.
 */
using System;
using System.Collections.Specialized;

namespace AlnoNo.Bindings
{
    public class NotifyCollectionChangedEventBinding : EventBinding<NotifyCollectionChangedEventArgs>
    {
        public NotifyCollectionChangedEventBinding(object target, Action<NotifyCollectionChangedEventArgs> action) : base(target, action)
        {
        }

        #region Methods

        protected override void DoBind()
        {
            // If the target does not implement INotifyCollectionChanged, Bind and Unbind do
            // nothing. Execute still calls the action with null arguments.
            var collection = Target as INotifyCollectionChanged;
            if (collection != null)
            {
                collection.CollectionChanged += OnEvent;
            }
        }

        protected override void DoUnbind()
        {
            var collection = Target as INotifyCollectionChanged;
            if (collection != null)
            {
                collection.CollectionChanged -= OnEvent;
            }
        }

        #endregion
    }
}
