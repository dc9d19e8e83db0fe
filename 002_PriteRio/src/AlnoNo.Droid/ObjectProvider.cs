/*
 * Acts as the Android composition root. The constructor fills the base class's lazy service slots,
 * and its own, with platform implementations. Each Lazy builds its object on the first Value and
 * reuses it afterward. Factories read other lazies only when they run, so the order of assignment
 * here does not matter, as long as every slot a factory reads is assigned before anything calls
 * Value.
 */
using System;
using AlnoNo.Core.Ble;
using AlnoNo.Database;
using AlnoNo.Services;
using AlnoNo.Droid.Ble;
using AlnoNo.Droid.Services;
using AlnoNo.Droid.Fragments;
using AlnoNo.ViewModels.Projects;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using AlnoNo.Droid.Database;

namespace AlnoNo.Droid
{
    public class ObjectProvider : ObjectProviderBase
    {
        public Lazy<FragmentFactory> FragmentFactory { get; protected set; }

        public Lazy<IPermissions> Permissions { get; protected set; }

        public Lazy<IPlatformNavigationService> PlatformNavigationService { get; protected set; }

        public Lazy<ILocationPermission> LocationPermission { get; protected set; }

        public ObjectProvider()
        {
            ApplicationInformationService = new Lazy<IApplicationInformationService>
                (() => { return new ApplicationInformationService(); });

            // Permissions is assigned further down. This works because the factory reads it on
            // first use, not during construction.
            BlePermissions = new Lazy<IBlePermissions>
                (() => { return new BlePermissions(Permissions.Value); });

            DatabaseSystem = new Lazy<IDatabaseSystem>
                (() => { return new DatabaseSystem(); });

            FileSystemService = new Lazy<IFileSystemService>
                (() => { return new NativeFileSystemService(LogManager.Value); });

            FileShareService = new Lazy<IFileShareService>
                (() => { return new FileShareService(LogManager.Value); });

            FileSystemPermissions = new Lazy<IFileSystemPermissions>
                (() => { return new FileSystemPermissions(Permissions.Value); });

            FragmentFactory = new Lazy<FragmentFactory>(() => { return new FragmentFactory(this); });

            I18N = new Lazy<II18NService>
                (() => { return new I18NService(); });

            LicenceService = new Lazy<ILicenceService>
                (() => { return new LicenceService(EmbeddedResourceProvider.Value, LogManager.Value); });

            LocationPermission = new Lazy<ILocationPermission>
                (() => { return new LocationPermission(Permissions.Value); });

            LocationService = new Lazy<ILocationService>
                (() => { return new LocationService(LocationPermission.Value); });

            NavigationService = new Lazy<INavigationService>
                (() => { return new NavigationService(FragmentFactory.Value, LogManager.Value); });

            // Reuses the permissions plugin's shared instance, so every permission wrapper here
            // works on the same object.
            Permissions = new Lazy<IPermissions>
                (() => { return CrossPermissions.Current; });

            // Exposes the same NavigationService instance under a second interface. The cast
            // throws on first use if that object does not implement IPlatformNavigationService.
            PlatformNavigationService = new Lazy<IPlatformNavigationService>
                (() => { return (IPlatformNavigationService)NavigationService.Value; });

            // The view model is built from the shared instances, so it uses the same navigation,
            // settings and project manager as the rest of the provider.
            ProjectViewModel = new Lazy<ProjectViewModel>
                (() => { return new ProjectViewModel(NavigationService.Value, CityAndCountryService.Value, ProgramsClipboardService.Value, SettingsService.Value, I18N.Value, ViewService.Value, LogManager.Value, SettingsBuilder.Value, ProjectManager.Value, ProgramValidator.Value, true); });

            ViewService = new Lazy<IViewService>
                (() => { return new ViewService(I18N.Value); });
        }
    }
}
