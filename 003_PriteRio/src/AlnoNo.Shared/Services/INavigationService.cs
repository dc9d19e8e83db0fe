using System;
using AlnoNo.Views;

namespace AlnoNo.Services
{
    /// <summary>
    /// Opens and closes the screens of the app.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Aliases of NavigationId have the same value, so they open the same screen.
        /// </summary>
        void NavigateTo(NavigationId navigationId);

        void NavigateTo(NavigationId navigationId, Action onFinished);

        /// <summary>
        /// Opens a screen; <paramref name="onInitialize"/> runs when it is created and <paramref name="onFinished"/> when it is closed.
        /// </summary>
        void NavigateTo<TView>(NavigationId navigationId, Action<TView> onInitialize, Action<TView> onFinished = null)
            where TView : class, IView;

        /// <summary>
        /// Closes the screen with this uid; the behaviour decides which other screens close with
        /// it.
        /// </summary>
        void Close(Guid uid, CloseBehaviour closeBehaviour = CloseBehaviour.Include);
    }
}
