namespace AlnoNo.ViewModels
{
    /// <summary>
    /// Lifecycle hooks default to no-ops, so subclasses override only the ones they need.
    /// </summary>
    public abstract class ViewModelBase
    {
        public virtual void OnViewAppearing()
        {
            // nothing here
        }

        public virtual void OnViewCreated()
        {
            // nothing here
        }

        public virtual void OnViewDestroyed()
        {
            // nothing here
        }

        public virtual void OnViewDisappearing()
        {
            // nothing here
        }

        public virtual void OnAppResume()
        {
            // nothing here
        }
    }
}
