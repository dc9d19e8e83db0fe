/*
 * Navigation service extended with Android lifecycle hooks: activities and fragments report
 * creation and destruction, back-driven leaves are signalled, and fragment types are mapped back
 * to navigation ids.
 */
using System;
using AlnoNo.Droid.Activities;
using AlnoNo.Droid.Fragments;
using AlnoNo.Services;

namespace AlnoNo.Droid.Services
{
    public interface IPlatformNavigationService : INavigationService
    {
        bool TryGetNavigationId(Type fragmentType, out NavigationId navigationId);
        
        void OnCreate(ActivityBase activity);
        void OnCreate(FragmentBase fragment);
        void OnDestroy(ActivityBase activity);
        void OnDestroy(FragmentBase fragment);

        void OnLeave();
    }
}
