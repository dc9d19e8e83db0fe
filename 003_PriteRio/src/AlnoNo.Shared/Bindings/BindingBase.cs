/*
 * Gives bindings a guarded attach and detach life cycle. Bind and Unbind call the subclass hooks
 * only when the IsBound flag shows a change is due, so repeated calls do nothing. Execute runs the
 * action once through the UI-thread dispatcher without subscribing to anything. Each call returns
 * the binding, which allows chains such as Bind().Execute().
 */
using AlnoNo.Core.Components;

namespace AlnoNo.Bindings
{
    public abstract class BindingBase : IBinding
    {
        protected BindingBase(object target)
        {
            Target = target;
        }

        protected abstract void DoBind();
        protected abstract void DoUnbind();
        protected abstract void DoExecute();

        public bool IsBound { get; private set; }

        public object Target { get; }

        public IBinding Bind()
        {
            if (!IsBound)
            {
                // DoBind runs before the flag is set. If it throws, IsBound stays false and a
                // later Bind tries again.
                DoBind();
                IsBound = true;
            }
            return this;
        }

        public IBinding Unbind()
        {
            if (IsBound)
            {
                DoUnbind();
                IsBound = false;
            }
            return this;
        }

        public IBinding Execute()
        {
            // IsBound is not checked, so Execute also fires on a binding that is unbound.
            Device.RunOnUIThread.Invoke(DoExecute);
            return this;
        }
    }
}
