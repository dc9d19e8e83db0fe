/*
 * Forwards a checkable widget's CheckedChanged event, carrying a T value, to the action through
 * the base OnEvent handler; DoBind attaches that same handler and DoUnbind detaches it.
 */
using System;
using AlnoNo.Bindings;
using AlnoNo.Droid.Widgets.Toggle;

namespace AlnoNo.Droid.Bindings
{
	public class CheckedChangedEventBinding<T> : EventBinding<T>
    {
		public CheckedChangedEventBinding(ICheckedChangable<T> target, Action<T> action)
            : base(target, action)
        {
        }

        protected override void DoBind()
        {
            ((ICheckedChangable<T>)Target).CheckedChanged += OnEvent;
        }

        protected override void DoUnbind()
        {
            ((ICheckedChangable<T>)Target).CheckedChanged -= OnEvent;
        }
    }
}
