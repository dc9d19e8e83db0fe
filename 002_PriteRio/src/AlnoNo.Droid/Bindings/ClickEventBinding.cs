/*
 * Runs an action on each click of a View by attaching the base OnEvent handler in DoBind and
 * detaching the same handler in DoUnbind.
 */
using System;
using Android.Views;
using AlnoNo.Bindings;

namespace AlnoNo.Droid.Bindings
{
	public class ClickEventBinding : EventBinding
    {
        public ClickEventBinding(View target, Action action)
            : base(target, action)
        {
        }

        protected override void DoBind()
        {
            ((View)Target).Click += OnEvent;
        }

        protected override void DoUnbind()
        {
            ((View)Target).Click -= OnEvent;
        }
    }
}
