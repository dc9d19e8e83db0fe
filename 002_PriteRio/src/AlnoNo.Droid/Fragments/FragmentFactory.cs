/*
 * Builds each screen fragment together with its dependencies. Every Create method constructs one
 * fragment type. It passes in view models and services read through the object provider's .Value
 * accessors, plus a fresh BindingManager for most fragments. CreateFragment maps a runtime Type to
 * the matching parameterless Create method, so callers can ask for a screen by type alone. The
 * three channel fragments need a channel number and are reached only through their own methods.
 * Fragments that open further screens receive a factory: this instance for the project editor, the
 * provider's factory for the program and channel screens.
 */
using System;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Fragments.DeviceSettings;
using AlnoNo.Droid.Fragments.Devices.Download;
using AlnoNo.Droid.Fragments.Devices.Upload;
using AlnoNo.Droid.Fragments.External;
using AlnoNo.Droid.Fragments.Home;
using AlnoNo.Droid.Fragments.Other;
using AlnoNo.Droid.Fragments.Program;
using AlnoNo.Droid.Fragments.Program.Edit;
using AlnoNo.Droid.Fragments.Project;
using AlnoNo.Droid.Fragments.Project.Edit;
using AlnoNo.Droid.Fragments.Project.Import;
using AlnoNo.Droid.Fragments.Project.New;
using AlnoNo.Droid.Fragments.Projects;
using AlnoNo.Droid.Fragments.Settings;

namespace AlnoNo.Droid.Fragments
{
    public class FragmentFactory
    {
        /// <summary>
        /// Values are pulled from the provider inside each Create call rather than being cached
        /// here, so each fragment gets whatever the provider returns at that moment.
        /// </summary>
        private readonly ObjectProvider _objectProvider;

        public FragmentFactory(ObjectProvider objectProvider)
        {
            _objectProvider = objectProvider;
        }

        public FragmentBase CreateFragment(Type fragmentType)
        {
            // A null type is rejected before any comparison; a type with no matching branch below
            // reaches the NotSupportedException at the end.
            if (fragmentType == null)
            {
                throw new ArgumentNullException(nameof(fragmentType));
            }

            // Matching uses exact Type equality, so a subclass of a listed fragment does not hit
            // its parent's branch and falls through to the exception. Adding a new screen needs
            // both a Create method and a branch here.
            if (fragmentType == typeof(AboutFragment))
            {
                return CreateAboutFragment();
            }
            if (fragmentType == typeof(AppSettingsFragment))
            {
                return CreateAppSettingsFragment();
            }
            if (fragmentType == typeof(DeviceSettingsFragment))
            {
                return CreateDeviceSettingsFragment();
            }
            if (fragmentType == typeof(DeviceSettingsDeviceFragment))
            {
                return CreateDeviceSettingsDeviceFragment();
            }
            if (fragmentType == typeof(DirectControlDeviceFragment))
            {
                return CreateDirectControlDeviceFragment();
            }
            if (fragmentType == typeof(DownloadFragment))
            {
                return CreateDownloadFragment();
            }
            if (fragmentType == typeof(DuplicateProjectFragment))
            {
                return CreateDuplicateProjectFragment();
            }
            if (fragmentType == typeof(EditProgramFragment))
            {
                return CreateEditProgramFragment();
            }
            if (fragmentType == typeof(EditProjectFragment))
            {
                return CreateEditProjectFragment();
            }
            if (fragmentType == typeof(ExternalImportResultFragment))
            {
                return CreateExternalImportResultFragment();
            }
            if (fragmentType == typeof(HelpFragment))
            {
                return CreateHelpFragment();
            }
            if (fragmentType == typeof(HomeFragment))
            {
                return CreateHomeFragment();
            }
            if (fragmentType == typeof(NewProgramFragment))
            {
                return CreateNewProgramFragment();
            }
            if (fragmentType == typeof(NewProjectChooseClockTypeFragment))
            {
                return CreateNewProjectChooseClockTypeFragment();
            }
            if (fragmentType == typeof(NewProjectEnterNameFragment))
            {
                return CreateNewProjectEnterNameFragment();
            }
            if (fragmentType == typeof(OpenSourceLicencesFragment))
            {
                return CreateOpenSourceLicencesFragment();
            }
            if (fragmentType == typeof(CalendarProgramFragment))
            {
                return CreateCalendarProgramFragment();
            }
            if (fragmentType == typeof(ExceptionProgramFragment))
            {
                return CreateExceptionProgramFragment();
            }
            if (fragmentType == typeof(WeekProgramFragment))
            {
                return CreateWeekProgramFragment();
            }
            if (fragmentType == typeof(ProjectsFragment))
            {
                return CreateProjectsFragment();
            }
            if (fragmentType == typeof(SubSettingsFragment))
            {
                return CreateSubSettingsFragment();
            }
            if (fragmentType == typeof(ImportProjectFragment))
            {
                return CreateImportProjectFragment();
            }
            if (fragmentType == typeof(ProjectSettingsFragment))
            {
                return CreateProjectSettingsFragment();
            }
            if (fragmentType == typeof(RenameProjectFragment))
            {
                return CreateRenameProjectFragment();
            }
            if (fragmentType == typeof(SettingsFindLocationFragment))
            {
                return CreateSettingsFindLocationFragment();
            }
            if (fragmentType == typeof(UploadFragment))
            {
                return CreateUploadFragment();
            }
            // ProgramGraphFragment is built by CreateWeekGraphFragment; the method name does not
            // follow the type name as the other branches do.
            if (fragmentType == typeof(ProgramGraphFragment))
            {
                return CreateWeekGraphFragment();
            }
            if (fragmentType == typeof(PrivacyPolicyFragment))
            {
                return CreatePrivacyPolicyFragment();
            }
            if (fragmentType == typeof(ImprintFragment))
            {
                return CreateImprintFragment();
            }
            if (fragmentType == typeof(LicenceAgreementFragment))
            {
                return CreateLicenceAgreementFragment();
            }
            
            // Reached by any type not listed above, including the channel fragments, whose Create
            // methods take a channel argument this dispatcher cannot supply.
            throw new NotSupportedException("Fragment type '" + fragmentType.Name + "' is not yet supported.");
        }

        public AboutFragment CreateAboutFragment()
        {
            // Each fragment gets its own new BindingManager, so bindings are never shared between
            // fragment instances.
            var fragment = new AboutFragment(
                _objectProvider.AboutViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public AppSettingsFragment CreateAppSettingsFragment()
        {
            // Besides its view model, the app settings screen takes the I18N service and the view
            // service from the provider.
            var fragment = new AppSettingsFragment(
                _objectProvider.AppSettingsViewModel.Value,
                new BindingManager(),
                _objectProvider.I18N.Value,
                _objectProvider.ViewService.Value);

            return fragment;
        }

        public DeviceSettingsFragment CreateDeviceSettingsFragment()
        {
            // The device settings screen also receives the provider's ChainValidator.
            var fragment = new DeviceSettingsFragment(
                _objectProvider.DeviceSettingsViewModel.Value,
                new BindingManager(),
                _objectProvider.ChainValidator.Value);

            return fragment;
        }

        public DeviceSettingsDeviceFragment CreateDeviceSettingsDeviceFragment()
        {
            // Here the view service comes before the BindingManager; the argument order varies
            // between constructors and must follow each one.
            var fragment = new DeviceSettingsDeviceFragment(
                _objectProvider.DeviceSettingsDeviceViewModel.Value,
                _objectProvider.ViewService.Value,
                new BindingManager());

            return fragment;
        }

        public DirectControlDeviceFragment CreateDirectControlDeviceFragment()
        {
            var fragment = new DirectControlDeviceFragment(
                _objectProvider.DirectControlDeviceViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public DownloadFragment CreateDownloadFragment()
        {
            // The download screen takes the project downloader from the provider in addition to
            // its view model.
            var fragment = new DownloadFragment(
                _objectProvider.DownloadViewModel.Value,
                new BindingManager(),
                _objectProvider.AmberProjectDownloader.Value);

            return fragment;
        }

        public DuplicateProjectFragment CreateDuplicateProjectFragment()
        {
            var fragment = new DuplicateProjectFragment(
                _objectProvider.DuplicateProjectViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public EditProgramFragment CreateEditProgramFragment()
        {
            // Receives the provider's FragmentFactory.Value rather than this instance, so child
            // screens are built by whatever factory the provider holds.
            var fragment = new EditProgramFragment(
                _objectProvider.ProjectViewModel.Value,
                new BindingManager(),
                _objectProvider.FragmentFactory.Value);

            return fragment;
        }

        public EditProjectFragment CreateEditProjectFragment()
        {
            // Unlike the program editor, the project editor gets this factory instance directly.
            var fragment = new EditProjectFragment(
                _objectProvider.ProjectViewModel.Value,
                new BindingManager(),
                this);

            return fragment;
        }

        public ExternalImportResultFragment CreateExternalImportResultFragment()
        {
            var fragment = new ExternalImportResultFragment(
                _objectProvider.ExternalImportResultViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public HelpFragment CreateHelpFragment()
        {
            // The help screen takes only its view model; no BindingManager is created for it.
            var fragment = new HelpFragment(
                _objectProvider.HelpViewModel.Value);

            return fragment;
        }

        public HomeFragment CreateHomeFragment()
        {
            var fragment = new HomeFragment(
                _objectProvider.HomeViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public ImportProjectFragment CreateImportProjectFragment()
        {
            var fragment = new ImportProjectFragment(
                _objectProvider.ImportProjectViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public NewProgramFragment CreateNewProgramFragment()
        {
            // Shares the ProjectViewModel accessor with the edit, settings, graph and channel
            // fragments, and like the program editor takes the provider's factory.
            var fragment = new NewProgramFragment(
                _objectProvider.ProjectViewModel.Value,
                new BindingManager(),
                _objectProvider.FragmentFactory.Value);

            return fragment;
        }

        public NewProjectChooseClockTypeFragment CreateNewProjectChooseClockTypeFragment()
        {
            // Both new-project steps, clock type and name, are built from the same
            // NewProjectViewModel accessor.
            var fragment = new NewProjectChooseClockTypeFragment(
                _objectProvider.NewProjectViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public SettingsFindLocationFragment CreateSettingsFindLocationFragment()
        {
            var fragment = new SettingsFindLocationFragment(
                _objectProvider.SettingsFindLocationViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public NewProjectEnterNameFragment CreateNewProjectEnterNameFragment()
        {
            var fragment = new NewProjectEnterNameFragment(
                _objectProvider.NewProjectViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public OpenSourceLicencesFragment CreateOpenSourceLicencesFragment()
        {
            var fragment = new OpenSourceLicencesFragment(
                _objectProvider.OpenSourceLicencesViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public CalendarProgramFragment CreateCalendarProgramFragment()
        {
            // The calendar, exception and week program screens take the view service first and the
            // project view model second, unlike most constructors here.
            var fragment = new CalendarProgramFragment(
                _objectProvider.ViewService.Value,
                _objectProvider.ProjectViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public ExceptionProgramFragment CreateExceptionProgramFragment()
        {
            var fragment = new ExceptionProgramFragment(
                _objectProvider.ViewService.Value,
                _objectProvider.ProjectViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public WeekProgramFragment CreateWeekProgramFragment()
        {
            var fragment = new WeekProgramFragment(
                _objectProvider.ViewService.Value,
                _objectProvider.ProjectViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public ProjectsFragment CreateProjectsFragment()
        {
            var fragment = new ProjectsFragment(
                _objectProvider.ProjectsViewModel.Value,
                new BindingManager());

            return fragment;
        }

        /// <summary>
        /// The channel number goes straight to the constructor with no range check here; this
        /// method is the only way to build a ProjectChannelFragment.
        /// </summary>
        public ProjectChannelFragment CreateProjectChannelFragment(int channel)
        {
            // This fragment also gets the provider's factory, presumably to build its graph and
            // list children through the two methods below.
            var fragment = new ProjectChannelFragment(
                _objectProvider.ProjectViewModel.Value,
                new BindingManager(),
                _objectProvider.FragmentFactory.Value,
                channel);

            return fragment;
        }
        
        /// <summary>
        /// Same channel handling as CreateProjectChannelFragment, but no factory is passed in.
        /// </summary>
        public ProjectChannelGraphFragment CreateProjectChannelGraphFragment(int channel)
        {
            var fragment = new ProjectChannelGraphFragment(
                _objectProvider.ProjectViewModel.Value,
                new BindingManager(),
                channel);

            return fragment;
        }
        
        public ProjectChannelListFragment CreateProjectChannelListFragment(int channel)
        {
            var fragment = new ProjectChannelListFragment(
                _objectProvider.ProjectViewModel.Value,
                new BindingManager(),
                channel);

            return fragment;
        }

        public ProjectSettingsFragment CreateProjectSettingsFragment()
        {
            // Uses the same dependency set as the app settings screen but with the project view
            // model.
            var fragment = new ProjectSettingsFragment(
                _objectProvider.ProjectViewModel.Value,
                new BindingManager(),
                _objectProvider.I18N.Value,
                _objectProvider.ViewService.Value);

            return fragment;
        }

        public RenameProjectFragment CreateRenameProjectFragment()
        {
            var fragment = new RenameProjectFragment(
                _objectProvider.RenameProjectViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public UploadFragment CreateUploadFragment()
        {
            // The upload screen needs the project uploader and the view service as well as its
            // view model.
            var fragment = new UploadFragment(
                _objectProvider.UploadViewModel.Value,
                new BindingManager(),
                _objectProvider.AmberProjectUploader.Value,
                _objectProvider.ViewService.Value);

            return fragment;
        }

        public ProgramGraphFragment CreateWeekGraphFragment()
        {
            var fragment = new ProgramGraphFragment(
                _objectProvider.ProjectViewModel.Value,
                new BindingManager());

            return fragment;
        }

        public SubSettingsFragment CreateSubSettingsFragment()
        {
            // SubSettingsFragment is built with no view model at all, only a BindingManager, I18N
            // and the view service.
            var fragment = new SubSettingsFragment(
                new BindingManager(),
                _objectProvider.I18N.Value,
                _objectProvider.ViewService.Value);

            return fragment;
        }

        public ImprintFragment CreateImprintFragment()
        {
            // The imprint, licence agreement and privacy policy screens, like help, receive only
            // their view model.
            var fragment = new ImprintFragment(
                _objectProvider.ImprintViewModel.Value);

            return fragment;
        }

        public LicenceAgreementFragment CreateLicenceAgreementFragment()
        {
            var fragment = new LicenceAgreementFragment(
                _objectProvider.LicenceAgreementViewModel.Value);

            return fragment;
        }

        public PrivacyPolicyFragment CreatePrivacyPolicyFragment()
        {
            var fragment = new PrivacyPolicyFragment(
                _objectProvider.PrivacyPolicyViewModel.Value);

            return fragment;
        }
    }
}
