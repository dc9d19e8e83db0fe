/*
 * Shows the fragment mapped to a navigation id in the activity's container and records it on the
 * navigation stack. onInitialize runs before the transaction commits, and the stack entry's
 * OnFinished later passes the view to onFinished.
 */
using System;
using AlnoNo.Services;

namespace AlnoNo.Droid.Services
{
    public partial class NavigationService
    {
        /// <summary>
        /// Shows the fragment mapped to the navigation id in the activity's fragment container.
        /// The view is initialized before the transaction runs, so its view model is set when it is created.
        /// </summary>
        private bool NavigateToFragment<TView>(NavigationId navigationId, Action<TView> onInitialize, Action<TView> onFinished)
        {
            // An unmapped id returns false before any fragment is created.
            if (!_navigationFragments.TryGetValue(navigationId, out var info))
            {
                return false;
            }

            var activity = GetActivity();
            var fragment = _fragmentFactory.CreateFragment(info.Type);
            fragment.Uid = Guid.NewGuid();

            // If the fragment isn't a TView, view is left at its default, so both callbacks are
            // skipped but navigation still goes ahead.
            if (!(fragment is TView view))
            {
                _logger.Warn("Fragment is not a '{0}'. onInitialize and onFinished are not called.", typeof(TView));
                view = default;
            }

            var fragmentManager = activity.SupportFragmentManager;
            // Popping with a null name and Inclusive removes every back-stack entry, so Back can't
            // return to earlier screens.
            if (!info.IsAddToBackStack && fragmentManager.BackStackEntryCount > 0)
            {
                fragmentManager.PopBackStackImmediate(null, (int)Android.App.PopBackStackFlags.Inclusive);
            }

            _navigationStack.Add(new NavigationStackInfo
            {
                Uid = fragment.Uid,
                IsOnBackStack = info.IsAddToBackStack,
                View = fragment,
                OnFinished = _ =>
                {
                    if (view != null)
                    {
                        onFinished?.Invoke(view);
                    }
                }
            });

            if (view != null)
            {
                onInitialize?.Invoke(view);
            }

            var transaction = fragmentManager.BeginTransaction().Replace(Resource.Id.fragment_container, fragment);
            if (info.IsAddToBackStack)
            {
                // The back-stack entry is named with the fragment's Uid, the same Uid as its
                // navigation stack entry.
                transaction.AddToBackStack(fragment.Uid.ToString());
            }
            transaction.Commit();

            activity.OnNavigatedTo(fragment);
            return true;
        }
    }
}
