// Stand-in for the Android API (not drawn): the host's handle on the "device": the application, the
// activity stack, the back/up buttons, the options menu and the UI thread.
//
// Start:   HostRuntime.Initialize(typeof(Resource), resourcesFolder)   // registry + this thread is the UI thread
//          HostRuntime.CreateApplication(typeof(App))                   // Application.Context, OnCreate
//          HostRuntime.StartActivity(new Intent(HostRuntime.Application, typeof(MainActivity)))
// Input:   view.SimulateTap(), textView.Text = "...", HostRuntime.PressBack(), PressUp(),
//          SelectOptionsItem(item), HostUi.* (dialogs, popups, action mode)
// Pump:    HostRuntime.Pump(TimeSpan.FromMilliseconds(200)) after each input: runs everything posted to the UI
//          thread (Activity.RunOnUiThread, Handler.Post, await continuations, fragment commits, animations),
//          advancing the virtual clock over short delays, until nothing more arrives within the quiet time.
// An explicit intent to one of the app's activities is launched on the UI thread as Android would
// (launch modes SingleTop/SingleTask and ReorderToFront bring back the existing instance with OnNewIntent).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.View.Menu;

namespace Android.StandIn
{
    public static class HostRuntime
    {
        private static readonly List<Activity> _activities = new List<Activity>();

        private static readonly TimeSpan PumpLimit = TimeSpan.FromSeconds(5);

        public static Application Application { get; private set; }

        /// <summary>The activity stack, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities => _activities.ToList();

        public static Activity CurrentActivity => _activities.LastOrDefault();

        /// <summary>True after the app moved its task to the back (MoveTaskToBack) until an activity starts again.</summary>
        public static bool IsInBackground { get; internal set; }

        /// <summary>True when an activity was started and none is left (the app closed).</summary>
        public static bool IsFinished => _launched && _activities.Count == 0;

        /// <summary>The virtual clock of the UI thread in milliseconds.</summary>
        public static long UptimeMillis => Looper.MainLooper.Now;

        public static bool HasPending => Looper.MainLooper.NextDue.HasValue;

        private static bool _launched;

        /// <summary>Fills the resource registry and makes the calling thread the UI (main looper) thread.</summary>
        public static void Initialize(Type resourceClass, string resourcesFolder)
        {
            ResourceRegistry.Initialize(resourceClass, resourcesFolder);
            Looper.MainLooper.ThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext());
        }

        public static Application CreateApplication(Type applicationType)
        {
            var application = (Application)Activator.CreateInstance(applicationType, true);
            Application = application;
            Application.Context = application;
            application.OnCreate();
            return application;
        }

        /// <summary>Launches the activity the intent names now and returns the instance that got it.</summary>
        public static Activity StartActivity(Intent intent)
        {
            HostUi.AddIntent(intent);
            return Launch(intent);
        }

        /// <summary>The back button: closes a popup, cancels a dialog, ends an action mode, collapses a search view, else Activity.OnBackPressed.</summary>
        public static void PressBack()
        {
            if (HostUi.Popup != null)
            {
                HostUi.Popup.Dismiss();
                return;
            }

            var dialog = HostUi.TopDialog;
            if (dialog != null)
            {
                if (dialog.Cancelable)
                {
                    dialog.Cancel();
                }

                return;
            }

            if (HostUi.ActionMode != null)
            {
                HostUi.ActionMode.Finish();
                return;
            }

            var activity = CurrentActivity;
            var expanded = activity?.GetOptionsMenu().Items.FirstOrDefault(i => i.IsActionViewExpanded);
            if (expanded != null)
            {
                expanded.CollapseActionView();
                return;
            }

            activity?.OnBackPressed();
        }

        /// <summary>The toolbar's navigation (home/up/drawer) button.</summary>
        public static void PressUp()
        {
            var activity = CurrentActivity;
            if (activity is AndroidX.AppCompat.App.AppCompatActivity compat && compat.Toolbar != null)
            {
                compat.Toolbar.SimulateNavigationClick();
            }
            else
            {
                activity?.PerformOptionsItemSelected(MenuBuilder.HomeItem);
            }
        }

        /// <summary>The current activity's options menu (activity and fragment items).</summary>
        public static IMenu GetOptionsMenu() => CurrentActivity?.GetOptionsMenu();

        /// <summary>Selects an options menu item as a tap in the action bar would.</summary>
        public static bool SelectOptionsItem(IMenuItem item)
        {
            if (!item.IsVisible || !item.IsEnabled)
            {
                return false;
            }

            var handled = CurrentActivity?.PerformOptionsItemSelected(item) ?? false;
            if (item.ActionView != null && !item.IsActionViewExpanded)
            {
                handled |= item.ExpandActionView();
            }

            return handled;
        }

        /// <summary>Runs everything due on the UI thread now; returns the number of actions run.</summary>
        public static int RunPending() => Looper.MainLooper.RunDue();

        /// <summary>Moves the virtual clock forward, running what falls due on the way.</summary>
        public static int AdvanceTime(long milliseconds)
        {
            var count = 0;
            var end = Looper.MainLooper.Now + milliseconds;
            while (true)
            {
                count += Looper.MainLooper.RunDue();
                var next = Looper.MainLooper.NextDue;
                if (!next.HasValue || next.Value > end)
                {
                    Looper.MainLooper.AdvanceTo(end);
                    return count + Looper.MainLooper.RunDue();
                }

                Looper.MainLooper.AdvanceTo(next.Value);
            }
        }

        /// <summary>
        /// Runs the UI thread until it is idle: runs what is due, steps the virtual clock over delays up to
        /// autoAdvanceMillis, and waits up to quiet for work posted from other threads (Bluetooth, tasks),
        /// but no longer than PumpLimit in all, so that timers posting without end do not hold the host.
        /// </summary>
        public static int Pump(TimeSpan quiet, long autoAdvanceMillis = 1000)
        {
            var count = 0;
            var limit = DateTime.UtcNow + PumpLimit;
            while (true)
            {
                count += Looper.MainLooper.RunDue();
                var next = Looper.MainLooper.NextDue;
                if (next.HasValue && next.Value - Looper.MainLooper.Now <= autoAdvanceMillis)
                {
                    Looper.MainLooper.AdvanceTo(next.Value);
                    continue;
                }

                if (DateTime.UtcNow > limit || !Looper.MainLooper.WaitForDue(quiet))
                {
                    return count;
                }
            }
        }

        internal static void RequestStartActivity(Context context, Intent intent, bool ifNeeded)
        {
            HostUi.AddIntent(intent);
            if (intent.ComponentType != null && typeof(Activity).IsAssignableFrom(intent.ComponentType))
            {
                Looper.MainLooper.Post(() => Launch(intent));
            }
        }

        internal static void RequestFinish(Activity activity) => Looper.MainLooper.Post(() => Destroy(activity));

        private static Activity Launch(Intent intent)
        {
            var type = intent.ComponentType ?? throw new ArgumentException("The intent names no activity class: " + intent);
            var attribute = type.GetCustomAttribute<ActivityAttribute>();
            var launchMode = attribute?.LaunchMode ?? LaunchMode.Multiple;
            var top = CurrentActivity;
            var existing = _activities.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            _launched = true;
            IsInBackground = false;

            var clearTop = launchMode == LaunchMode.SingleTask || launchMode == LaunchMode.SingleInstance || (intent.Flags & ActivityFlags.ClearTop) != 0;
            var reuse = existing != null
                && (clearTop
                    || (intent.Flags & ActivityFlags.ReorderToFront) != 0
                    || ((launchMode == LaunchMode.SingleTop || (intent.Flags & ActivityFlags.SingleTop) != 0) && existing == top));
            if (reuse)
            {
                if (top != null && top.State == ActivityState.Resumed)
                {
                    top.PerformPause();
                }

                var above = _activities.Skip(_activities.IndexOf(existing) + 1).ToList();
                _activities.Remove(existing);
                _activities.Add(existing);
                existing.PerformNewIntent(intent);
                if (existing.State == ActivityState.Stopped)
                {
                    existing.PerformStart();
                }

                existing.PerformResume();
                foreach (var activity in above)
                {
                    if (clearTop)
                    {
                        Destroy(activity);
                    }
                    else if (activity.State != ActivityState.Stopped)
                    {
                        activity.PerformStop();
                    }
                }

                return existing;
            }

            var created = (Activity)Activator.CreateInstance(type, true);
            created.Intent = intent;
            created.Title = ResourceRegistry.ResolveReference(attribute?.Label, "string") ?? type.Name;
            if (top != null && top.State == ActivityState.Resumed)
            {
                top.PerformPause();
            }

            _activities.Add(created);
            created.PerformCreate(null);
            created.PerformStart();
            created.PerformPostCreate(null);
            created.PerformResume();
            if (top != null && _activities.Contains(top) && top.State != ActivityState.Stopped && top.State != ActivityState.Destroyed)
            {
                top.PerformStop();
                if (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    top.Finish();
                }
            }

            return created;
        }

        private static void Destroy(Activity activity)
        {
            if (!_activities.Contains(activity))
            {
                return;
            }

            var wasTop = activity == CurrentActivity;
            if (activity.State == ActivityState.Resumed)
            {
                activity.PerformPause();
            }

            _activities.Remove(activity);
            var next = CurrentActivity;
            if (wasTop && next != null && next.State != ActivityState.Resumed)
            {
                if (next.State == ActivityState.Stopped)
                {
                    next.PerformStart();
                }

                next.PerformResume();
            }

            if (activity.State == ActivityState.Paused || activity.State == ActivityState.Started)
            {
                activity.PerformStop();
            }

            activity.PerformDestroy();
        }
    }
}
