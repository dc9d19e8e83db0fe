/*
 * An IClickable whose Execute raises the Click event with empty event arguments.
 */
using System;
using AlnoNo.Bindings;

namespace AlnoNo.Droid.Components
{
    public class ClickableAction : IClickable
    {
        //
        //Events
        //

        public event EventHandler Click;

        public int Id { get; }

        //
        //IClickable Members
        //

        public void Execute() => Click?.Invoke(this, EventArgs.Empty);
    }
}
