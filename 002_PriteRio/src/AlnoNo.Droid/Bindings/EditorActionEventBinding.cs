/*
 * Forwards a TextView's EditorAction event, with its EditorActionEventArgs, to the bound action;
 * DoUnbind removes the same OnEvent handler DoBind adds, so the two must stay symmetrical.
 */
using Android.Widget;
using AlnoNo.Bindings;

namespace AlnoNo.Droid.Bindings
{
    public class EditorActionEventBinding : EventBinding<TextView.EditorActionEventArgs>
    {
        public EditorActionEventBinding(TextView target, System.Action<TextView.EditorActionEventArgs> action)
            : base(target, action)
        {
        }


        protected override void DoBind()
        {
            ((TextView)Target).EditorAction += OnEvent;
        }


        protected override void DoUnbind()
        {
            ((TextView)Target).EditorAction -= OnEvent;
        }
    }
}
