namespace AlnoNo.Views
{
    /// <summary>
    /// A screen showing a view model.
    /// </summary>
    public interface IView<out TViewModel> : IView
    {
        /// <summary>
        /// Covariant: a view of a derived model also counts as IView&lt;base&gt;.
        /// </summary>
        TViewModel ViewModel { get; }
    }
}
