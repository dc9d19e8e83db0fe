/*
 * Base Android fragment implementing IView. It has a null title and subtitle by default, a
 * back-press hook that reports the press as unhandled, and a settable Guid identity. OnCreate gets
 * the platform navigation service from the app's object provider and registers the fragment with
 * it. OnDestroy unregisters it through that same service, so OnCreate must have run first.
 * Debugger and ToString output show the runtime type name plus the tail of the Guid.
 */
using System;
using System.Diagnostics;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AlnoNo.Droid.Activities;
using AlnoNo.Droid.Services;
using AlnoNo.ViewModels;
using AlnoNo.Views;

namespace AlnoNo.Droid.Fragments
{
    [DebuggerDisplay("{DebuggerDisplay(),nq}")]
    public abstract class FragmentBase : Fragment, IView
    {
        public virtual string Title => null;

        public virtual string SubTitle => null;

        public Guid Uid { get; set; }

        public virtual bool OnBackPressed()
        {
            return false;
        }

        protected string GetFormat(int resId, params object[] args)
        {
            return ContextExtensions.GetFormat(this, resId, args);
        }

        protected IPlatformNavigationService NavigationService { get; private set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            NavigationService = App.ObjectProvider.PlatformNavigationService.Value;
            NavigationService.OnCreate(this);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            NavigationService.OnDestroy(this);
        }

        public virtual string DebuggerDisplay()
        {
            string fullUid = Uid.ToString();
            int fullUidLength = fullUid.Length;
            // Guid.ToString() gives the 36-character hyphenated form, so start index 24 with
            // length 12 selects the last group; e.g. a Guid ending in -0123456789ab prints as
            // HomeFragment(0123456789ab).
            int shortUidIndex = fullUidLength - 12;
            int shortUidLength = fullUidLength - shortUidIndex;

            return GetType().Name + "(" + fullUid.Substring(shortUidIndex, shortUidLength) + ")";
        }

        public override string ToString()
        {
            return DebuggerDisplay();
        }
    }
}
