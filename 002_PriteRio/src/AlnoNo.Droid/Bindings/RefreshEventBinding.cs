/*
 * Runs an action whenever a SwipeRefreshLayout raises Refresh by attaching the base OnEvent
 * handler, and detaches the same handler on unbind.
 */
using System;
using AndroidX.SwipeRefreshLayout.Widget;
using AlnoNo.Bindings;

namespace AlnoNo.Droid.Bindings
{
	public class RefreshEventBinding : EventBinding
    {
		public RefreshEventBinding(SwipeRefreshLayout target, Action action) : base(target, action)
        {
        }

        protected override void DoBind()
        {
			((SwipeRefreshLayout)Target).Refresh += OnEvent;
        }

		protected override void DoUnbind()
		{
			((SwipeRefreshLayout)Target).Refresh -= OnEvent;
		}
    }
}
