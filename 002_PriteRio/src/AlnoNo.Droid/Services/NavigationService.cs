/*
 * Maps navigation ids to fragment or activity types and keeps a stack of navigation entries, each
 * keyed by a fresh Guid, that ties a started screen to its onInitialize and onFinished callbacks.
 * NavigateTo tries the fragment table first and the activity table only when that fails; an
 * activity start pushes an entry and puts its Guid into the intent bundle. Lifecycle calls then
 * find entries by the view's Uid: OnCreate of an activity runs onInitialize, OnDestroy removes
 * entries and runs onFinished, and Close pops the fragment back stack or finishes the activity.
 * All of this shares the one _navigationStack list, whose last element is the top.
 */
using AlnoNo.Droid.Activities;
using AlnoNo.Droid.Fragments;
using AlnoNo.Droid.Fragments.Devices.Download;
using AlnoNo.Droid.Fragments.Devices.Upload;
using AlnoNo.Droid.Fragments.DeviceSettings;
using AlnoNo.Droid.Fragments.External;
using AlnoNo.Droid.Fragments.Home;
using AlnoNo.Droid.Fragments.Other;
using AlnoNo.Droid.Fragments.Program.Edit;
using AlnoNo.Droid.Fragments.Project.Edit;
using AlnoNo.Droid.Fragments.Project.Import;
using AlnoNo.Droid.Fragments.Project.New;
using AlnoNo.Droid.Fragments.Settings;
using AlnoNo.Logging;
using AlnoNo.Services;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.BottomNavigation;
using Java.Lang;
using AlnoNo.Droid.Fragments.Project;
using Google.Android.Material.Navigation;

namespace AlnoNo.Droid.Services
{
    public partial class NavigationService : IPlatformNavigationService, INavigationService
    {
        #region Fields

        /// <summary>
        /// Registration of one destination: the view type to create and whether it was registered
        /// as a back-stack destination. DebuggerDisplay renders it as, for example,
        /// NavigationInfo(EditProjectFragment, AddToBack).
        /// </summary>
        [DebuggerDisplay("{DebuggerDisplay,nq}")]
        private struct NavigationInfo
        {
            public Type Type;
            public bool IsAddToBackStack;


            public NavigationInfo(Type type, bool isAddToBackStack = false)
            {
                Type           = type;
                IsAddToBackStack = isAddToBackStack;
            }


            public string DebuggerDisplay()
            {
                return "NavigationInfo(" +
                    (Type?.Name ?? "NA") +
                    (IsAddToBackStack ? ", AddToBack" : "")
                    + ")";
            }
        }


        /// <summary>
        /// One entry of the navigation stack. Uid links it to the view whose Uid matches. For
        /// entries pushed by NavigateToActivity, OnInitialize and OnFinished are wrappers that
        /// check the view type before calling the caller's callbacks.
        /// </summary>
        [DebuggerDisplay("{DebuggerDisplay,nq}")]
        private class NavigationStackInfo
        {
            public Guid Uid;
            public Action<Views.IView> OnInitialize;
            public Action<Views.IView> OnFinished;
            /// <summary>
            /// Set for entries pushed by NavigateToActivity; when the matched entry has it, Close
            /// finishes the current activity instead of popping fragments.
            /// </summary>
            public bool IsActivity;
            /// <summary>
            /// Read by Close to choose which back-stack entry the pop is aimed at and whether that
            /// entry itself is popped.
            /// </summary>
            public bool IsOnBackStack;


            // Filled at close
            public Views.IView View;


            public string DebuggerDisplay()
            {
                return "NavigationStackInfo(" +
                    (View?.GetType()?.Name ?? "NA") +
                    (IsOnBackStack ? ", IsOnBack" : "")
                    + ")";
            }
        }


        /// <summary>
        /// Intent-extras key under which NavigateToActivity stores the entry's Guid as its 16-byte
        /// array.
        /// </summary>
        public const string BundleUid = "Uid";

        private readonly FragmentFactory _fragmentFactory;
        private readonly AlnoNo.Core.Logging.ILogger _logger;

        /// <summary>
        /// Fragment destinations, consulted first by NavigateTo and TryGetNavigationId.
        /// </summary>
        private readonly Dictionary<NavigationId, NavigationInfo> _navigationFragments;
        /// <summary>
        /// Activity destinations; two ids map to the same activity type here.
        /// </summary>
        private readonly Dictionary<NavigationId, NavigationInfo> _navigationActivities;
        /// <summary>
        /// Shared by all methods; the last element is the top, so every search runs from the end
        /// backwards.
        /// </summary>
        private readonly List<NavigationStackInfo> _navigationStack;

        #endregion


        #region Constructors / destructors

        /// <summary>
        /// Constructor of our navigation service 
        /// </summary>
        /// 
        private NavigationService()
        {
            // The second argument is true for most detail screens and keeps the default false for
            // Home, Projects, DevicesDownload, DeviceSettings, AppSettings, Help, About and
            // NewProjectCountry.
            _navigationFragments = new Dictionary<NavigationId, NavigationInfo>
            {
                { NavigationId.Home, new NavigationInfo(typeof(HomeFragment)) },
                { NavigationId.Projects, new NavigationInfo(typeof(Fragments.Projects.ProjectsFragment)) },
                { NavigationId.DevicesDownload, new NavigationInfo(typeof(DownloadFragment)) },
                { NavigationId.DeviceSettings, new NavigationInfo(typeof(DeviceSettingsFragment)) },
                { NavigationId.AppSettings, new NavigationInfo(typeof(AppSettingsFragment)) },
                { NavigationId.Help, new NavigationInfo(typeof(HelpFragment)) },
                { NavigationId.About, new NavigationInfo(typeof(AboutFragment)) },
                { NavigationId.NewProjectCountry, new NavigationInfo(typeof(NewProjectChooseClockTypeFragment)) },
                { NavigationId.NewProjectEnterName, new NavigationInfo(typeof(NewProjectEnterNameFragment), true) },
                { NavigationId.EditProject, new NavigationInfo(typeof(EditProjectFragment), true) },
                { NavigationId.UploadDevice, new NavigationInfo(typeof(UploadFragment), true) },
                { NavigationId.RenameProject, new NavigationInfo(typeof(RenameProjectFragment), true) },
                { NavigationId.DuplicateProject, new NavigationInfo(typeof(DuplicateProjectFragment), true) },
                { NavigationId.ImportProject, new NavigationInfo(typeof(ImportProjectFragment), true) },
                { NavigationId.NewProgram, new NavigationInfo(typeof(NewProgramFragment), true) },
                { NavigationId.EditProgram, new NavigationInfo(typeof(EditProgramFragment), true) },
                { NavigationId.ExternalImportResult, new NavigationInfo(typeof(ExternalImportResultFragment), true) },
                { NavigationId.DeviceSettingsDevice, new NavigationInfo(typeof(DeviceSettingsDeviceFragment), true) },
                { NavigationId.DirectControlDevice, new NavigationInfo(typeof(DirectControlDeviceFragment), true) },
                { NavigationId.ProjectSettings, new NavigationInfo(typeof(ProjectSettingsFragment), true) },
                { NavigationId.SubSettings, new NavigationInfo(typeof(Fragments.Settings.SubSettingsFragment), true) },
                { NavigationId.SettingsFindLocation, new NavigationInfo(typeof(SettingsFindLocationFragment), true) },
                { NavigationId.OpenSourceLicences, new NavigationInfo(typeof(OpenSourceLicencesFragment), true) },
                { NavigationId.Imprint, new NavigationInfo(typeof(ImprintFragment), true) },
                { NavigationId.PrivacyPolicy, new NavigationInfo(typeof(PrivacyPolicyFragment), true) },
                { NavigationId.LicenceAgreement, new NavigationInfo(typeof(LicenceAgreementFragment), true) },
            };

            // NewProject and ExternalImportInfo both open NewProjectActivity, so
            // TryGetNavigationId on that type can return only one of them.
            _navigationActivities = new Dictionary<NavigationId, NavigationInfo>
            {
                { NavigationId.NewProject, new NavigationInfo(typeof(NewProjectActivity)) },
                { NavigationId.ExternalImportInfo, new NavigationInfo(typeof(NewProjectActivity)) },
            };

            _navigationStack = new List<NavigationStackInfo>();
        }


        /// <summary>
        /// Chains to the private constructor, so the tables and the stack are built before the
        /// dependencies are stored.
        /// </summary>
        public NavigationService(FragmentFactory fragmentFactory, AlnoNo.Core.Logging.ILogManager logManager)
            : this()
        {
            _fragmentFactory = fragmentFactory;
            _logger = logManager.GetLog();
        }

        #endregion


        #region Public functions

        public void NavigateTo(NavigationId navigationId)
        {
            // Same as passing a null onFinished: no callbacks are registered.
            NavigateTo(navigationId, null);
        }


        public void NavigateTo<TView>(NavigationId navigationId, Action<TView> onInitialize, Action<TView> onFinished)
            where TView : class, Views.IView
        {
            // Because of the short-circuit ||, NavigateToActivity runs only when
            // NavigateToFragment returns false; an id found in neither table just logs an error
            // and nothing is shown.
            var isNavigated =
                NavigateToFragment(navigationId, onInitialize, onFinished) ||
                NavigateToActivity(navigationId, onInitialize, onFinished);

            if (!isNavigated)
            {
                _logger.Error("Failed to find any fragment or activity for navigation id '{0}'.", navigationId);
            }
        }


        public void NavigateTo(NavigationId navigationId, Action onFinished)
        {
            // A null onFinished stays a null delegate rather than being wrapped. Otherwise the
            // view argument is discarded and the parameterless callback is called.
            var isNavigated =
                NavigateToFragment<Views.IView>(navigationId, null, onFinished is null ? default(Action<Views.IView>) : _ => onFinished()) ||
                NavigateToActivity<Views.IView>(navigationId, null, onFinished is null ? default(Action<Views.IView>) : _ => onFinished());

            if (!isNavigated)
            {
                _logger.Error("Failed to find any fragment or activity for navigation id '{0}'.", navigationId);
            }
        }


        private bool NavigateToActivity<TView>(NavigationId navigationId, Action<TView> onInitialize, Action<TView> onFinished)
        {
            // Returning false lets NavigateTo fall through to its error log.
            if ((_navigationActivities.TryGetValue(navigationId, out var info)) == false)
            {
                return false;
            }

            var activity = CrossCurrentActivity.Current.Activity;
            var intent = new Intent(activity, info.Type);

            // The Guid travels in the intent bundle and is also the entry's Uid;
            // OnCreate(ActivityBase) later matches activity.Uid against it to find this entry.
            var uid = Guid.NewGuid();
            var bundle = new Bundle();
            bundle.PutByteArray(BundleUid, uid.ToByteArray());
            intent.PutExtras(bundle);

            // The entry is pushed before StartActivity, so it is already on the stack when the new
            // activity's OnCreate looks it up.
            _navigationStack.Add(new NavigationStackInfo()
            {
                IsActivity = true,
                OnInitialize = view =>
                {
                    // A null view is passed on as null; a view of another type only logs a
                    // warning, and the callback is skipped.
                    if (view != null && !(view is TView))
                    {
                        _logger.Warn("Activity is not a '{0}'. onInitialize is not called.", typeof(TView));
                        return;
                    }
                    onInitialize?.Invoke((TView)view);
                },
                OnFinished = view =>
                {
                    // Same type check as for onInitialize, applied to the finishing view.
                    if (view != null && !(view is TView))
                    {
                        _logger.Warn("Activity is not a '{0}'. onFinished is not called.", typeof(TView));
                        return;
                    }
                    onFinished?.Invoke((TView)view);
                },
                Uid = uid
            });
            activity.StartActivity(intent);

            return true;
        }

        private ActivityBase GetActivity()
        {
            // Get new activity
            var activity = CrossCurrentActivity.Current.Activity;
            // Returns null when the current activity is not an ActivityBase.
            return activity as ActivityBase;
        }

        public bool TryGetNavigationId(Type fragmentOrActivityType, out NavigationId navigationId)
        {
            // Searches the fragment table, then the activity table, comparing types exactly, so a
            // subclass does not match. The first matching key in dictionary enumeration order
            // wins.
            foreach (var kv in _navigationFragments)
            {
                if (kv.Value.Type == fragmentOrActivityType)
                {
                    navigationId = kv.Key;
                    return true;
                }
            }

            foreach (var kv in _navigationActivities)
            {
                if (kv.Value.Type == fragmentOrActivityType)
                {
                    navigationId = kv.Key;
                    return true;
                }
            }

            navigationId = default;
            return false;
        }


        public void Close(Guid uid, CloseBehaviour closeBehaviour)
        {
            // Walks the stack from the top down to the entry with this uid. leaveBackStack counts
            // the visited entries, including the match, and parent ends as the Uid of the entry
            // directly above it. Example with stack A, B, C (C on top) and the uid of B:
            // leaveBackStack is 2 and parent is C's Uid.
            var leaveBackStack = 0;
            NavigationStackInfo stackInfo = null;
            var parent = default(Guid?);
            for (int i = _navigationStack.Count - 1; i >= 0; i--)
            {
                leaveBackStack++;
                stackInfo = _navigationStack[i];
                if (stackInfo.Uid == uid)
                {
                    break;
                }
                parent = stackInfo.Uid;

            }

            // stackInfo stays null only when the stack is empty.
            if (stackInfo == null)
            {
                _logger.Fatal("Close: Navigation uid not found or navigation stack is empty. That can't be good.");
                return;
            }

            var activity = GetActivity();

            // Close if last activity
            if (stackInfo.IsActivity)
            {
                // Finishes the current activity; no back-stack pop is done on this path.
                activity.Finish();
                return;
            }

            // Inclusive pops the named back-stack entry as well as everything above it.
            var flags = Android.App.PopBackStackFlags.Inclusive;
            if (stackInfo.IsOnBackStack)
            {
                // We are already on back stack
                // Remove that flag if we want to close not on back stack but the stack above
                if (closeBehaviour == CloseBehaviour.AllTillHere)
                {
                    // With AllTillHere the matched entry stays: flags 0 pops only what is above
                    // it, and one fewer entry is counted as leaving.
                    leaveBackStack--;
                    flags = 0;
                }

            }
            else if (parent.HasValue)
            {
                // Navigate to parent to remain on back stack
                uid = parent.Value;
            }

            // Reaches 0 only when the matched entry is the top one and AllTillHere took it off the
            // count, so nothing lies above it to pop.
            if (leaveBackStack <= 0)
            {
                // Only remove while on back stack
                _logger.Warn("Close: Navigation uid already on top of the stack!");
                return;
            }

            // Runs the top entry's onFinished before the pop.
            OnLeave();

            // Pops synchronously down to the back-stack entry named with the uid string; the flags
            // decide whether that entry is popped too.
            activity.SupportFragmentManager.PopBackStackImmediate(uid.ToString(), (int)flags);

        }


        public void OnCreate(ActivityBase activity)
        {
            // Searches from the top for the entry whose Uid equals the activity's Uid and runs its
            // onInitialize once; with no match, nothing is called.
            for (int i = _navigationStack.Count - 1; i >= 0; i--)
            {
                var info = _navigationStack[i];
                if (info.Uid == activity.Uid)
                {
                    info?.OnInitialize(activity);
                    break;
                }
            }
        }


        public void OnCreate(FragmentBase fragment)
        {
        }


        public void OnDestroy(ActivityBase activity)
        {
            // An activity's destruction pops every entry above its own, and its own entry too,
            // calling each onFinished on the way.
            PopFromNavigationStackUntil(activity);
        }


        public void OnDestroy(FragmentBase fragment)
        {
            // A fragment's destruction removes only its own entry; entries above it are kept.
            RemoveFromNavigationStackUntil(fragment);
        }


        public void OnLeave()
        {
            var lastStack = _navigationStack.LastOrDefault();

            // Runs the top entry's onFinished only when a View has been stored on it. It then
            // clears the callback, so the later removal from the stack, which invokes OnFinished
            // again, does nothing for this entry.
            if (lastStack?.View != null && lastStack.OnFinished != null)
            {
                lastStack.OnFinished?.Invoke(lastStack.View);
                lastStack.OnFinished = null;
            }
        }


        /// <summary>
        /// Removes all navigation events from stack until the view is found.
        /// </summary>
        private NavigationStackInfo RemoveFromNavigationStackUntil(Views.IView view)
        {
            for (int i = _navigationStack.Count - 1; i >= 0; i--)
            {
                var stackInfo = _navigationStack[i];

                if (stackInfo.Uid == view.Uid)
                {
                    _navigationStack.RemoveAt(i);
                    // OnFinished receives the stored View if there is one, otherwise the view
                    // being destroyed; it is null here when OnLeave has already run it.
                    stackInfo.OnFinished?.Invoke(stackInfo.View ?? view);
                    return stackInfo;
                }
            }

            // Reached only when no entry has the view's Uid; the stack is left unchanged.
            _logger.Fatal("RemoveFromNavigationStackUntil: Navigation uid not found or navigation stack is empty. That can't be good.");
            return null;
        }


        /// <summary>
        /// Removes all navigation events as well as fragment from stack until the view is found.
        /// </summary>
        private NavigationStackInfo PopFromNavigationStackUntil(Views.IView view)
        {
            // Pops from the top, invoking each entry's OnFinished, until the entry with the view's
            // Uid has been popped as well. Example: for stack A, B, C and view B, it pops C, then
            // B, and leaves A.
            while (_navigationStack.Count > 0)
            {
                int i = _navigationStack.Count - 1;
                var stackInfo = _navigationStack[i];

                // Pop last event
                _navigationStack.RemoveAt(i);
                stackInfo.OnFinished?.Invoke(stackInfo.View ?? view);

                if (view.Uid == stackInfo.Uid)
                {
                    // Reached end of navigation stack for selected fragment
                    return stackInfo;
                }
            }

            // Reached only after the whole stack has been emptied without finding the view's Uid.
            _logger.Fatal("PopFromNavigationStackUntil: Navigation uid not found or navigation stack is empty. That can't be good.");
            return null;
        }


        #endregion
    }
}
